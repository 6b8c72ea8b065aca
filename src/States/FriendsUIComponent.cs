/*
 * Ties the friends controller to this component's lifecycle. Initialize initializes the controller
 * and Deinitialize disposes it. LobbyStateFactory adds this component only outside batch mode.
 */
using Evlemex.States;
using Evlemex.UI;

namespace Evlemex.OpenCoop.States
{
	public class FriendsUIComponent : PrimitiveComponent
	{
		//  PROPERTIES

		//  FIELDS

		IFriendsController friendsController;

		//  CONSTRUCTORS

		public FriendsUIComponent(IFriendsController friendsController)
		{
			this.friendsController = friendsController;
		}

		//  METHODS

		public override void Initialize()
		{
			this.friendsController.Initialize();
		}

		public override void Deinitialize()
		{
			this.friendsController.Dispose();
		}
	}
}
