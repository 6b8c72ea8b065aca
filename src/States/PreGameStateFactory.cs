/*
 * Builds the pre-game state from the pre-game UI and chat UI components, added in that order. Both
 * are created through the container so their controllers are injected.
 */
using Evlemex.States;
using Zenject;

namespace Evlemex.OpenCoop.States
{
    public class PreGameStateFactory : StateFactory
	{
		//  PROPERTIES

		//  FIELDS

		//  CONSTRUCTORS

		public PreGameStateFactory(DiContainer container) : base(container)
		{
		}

		//  METHODS

		public override CompositeComponent Create()
		{
			state = this.container.Instantiate<PreGameState>();
			state.AddComponent(this.container.Instantiate<PreGameUIComponent>());
			state.AddComponent(this.container.Instantiate<ChatUIComponent>());

			return state;
		}
	}
}
