/*
 * Builds the game state. The lag-compensation component is always added first. Outside batch mode
 * the game and chat UI components follow; in batch mode, which is Unity's headless run, the
 * PlayFab server UI component is added instead. Every component comes from the container, so its
 * dependencies are injected, and the state is kept in the inherited field and returned.
 */
using Evlemex.States;
using Zenject;
using UnityEngine;

namespace Evlemex.OpenCoop.States
{
	public class GameStateFactory : StateFactory
	{
		//  PROPERTIES

		//  FIELDS

		//  CONSTRUCTORS

		public GameStateFactory(DiContainer container) : base(container)
		{
		}

		//  METHODS

		public override CompositeComponent Create()
		{
			state = this.container.Instantiate<GameState>();
			state.AddComponent(this.container.Instantiate<HybridLagCompensationSystemComponent>());

			if (!Application.isBatchMode)
            {
				state.AddComponent(this.container.Instantiate<GameUIComponent>());
				state.AddComponent(this.container.Instantiate<ChatUIComponent>());
			}
			else
            {
				state.AddComponent(this.container.Instantiate<PlayFabServerUIComponent>());
			}

			return state;
		}
	}
}
