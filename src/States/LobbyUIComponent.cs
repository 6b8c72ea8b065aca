/*
 * Ties the lobby controller to this component's lifecycle. Initialize initializes the controller
 * and Deinitialize disposes it. PlayFabServerStateFactory also uses this component.
 */
using Evlemex.States;
using Evlemex.UI;

namespace Evlemex.OpenCoop.States
{
	public class LobbyUIComponent : PrimitiveComponent
	{
		//  PROPERTIES

		//  FIELDS

		ILobbyController lobbyController;

		//  CONSTRUCTORS

		public LobbyUIComponent(ILobbyController lobbyController)
		{
			this.lobbyController = lobbyController;
		}

		//  METHODS

		public override void Initialize()
		{
			this.lobbyController.Initialize();
		}

		public override void Deinitialize()
		{
			this.lobbyController.Dispose();
		}
	}
}
