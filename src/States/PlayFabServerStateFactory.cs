/*
 * Builds the PlayFab server state. It holds only a LobbyUIComponent, the same component type the
 * lobby state uses, created through the container.
 */
using Evlemex.States;
using Zenject;

namespace Evlemex.OpenCoop.States
{
    public class PlayFabServerStateFactory : StateFactory
	{
		//  PROPERTIES

		//  FIELDS

		//  CONSTRUCTORS

		public PlayFabServerStateFactory(DiContainer container) : base(container)
		{
		}

		//  METHODS

		public override CompositeComponent Create()
		{
			state = this.container.Instantiate<PlayFabServerState>();
			state.AddComponent(this.container.Instantiate<LobbyUIComponent>());

			return state;
		}
	}
}
