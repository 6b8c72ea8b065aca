/*
 * Builds the lobby state. The lobby UI component is always added; the friends UI component is
 * added only when not in batch mode, so a headless run gets the lobby component alone. Both come
 * from the container.
 */
using Evlemex.States;
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop.States
{
    public class LobbyStateFactory : StateFactory
	{
		//  PROPERTIES

		//  FIELDS

		//  CONSTRUCTORS

		public LobbyStateFactory(DiContainer container) : base(container)
		{
		}

		//  METHODS

		public override CompositeComponent Create()
		{
			state = this.container.Instantiate<LobbyState>();
			state.AddComponent(this.container.Instantiate<LobbyUIComponent>());

			if (!Application.isBatchMode)
            {
				state.AddComponent(this.container.Instantiate<FriendsUIComponent>());
			}

			return state;
		}
	}
}
