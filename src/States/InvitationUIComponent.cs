/*
 * Ties the invitation controller to this component's lifecycle. Initialize initializes the
 * controller and Deinitialize disposes it. MainMenuStateFactory adds this component only outside
 * batch mode.
 */
using Evlemex.States;
using Evlemex.UI;

namespace Evlemex.OpenCoop.States
{
	public class InvitationUIComponent : PrimitiveComponent
	{
		//  PROPERTIES

		//  FIELDS

		IInvitationController invitationController;

		//  CONSTRUCTORS

		public InvitationUIComponent(IInvitationController invitationController)
		{
			this.invitationController = invitationController;
		}

		//  METHODS

		public override void Initialize()
		{
			this.invitationController.Initialize();
		}

		public override void Deinitialize()
		{
			this.invitationController.Dispose();
		}
	}
}
