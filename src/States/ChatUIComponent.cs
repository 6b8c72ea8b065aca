/*
 * Ties the chat controller to this component's lifecycle. Initialize initializes the controller
 * and Deinitialize disposes it, with no other behaviour.
 */
using Evlemex.States;

namespace Evlemex.OpenCoop.States
{
	public class ChatUIComponent : PrimitiveComponent
	{
		//  PROPERTIES

		//  FIELDS

		IChatController chatController;

		//  CONSTRUCTORS

		public ChatUIComponent(IChatController chatController)
		{
			this.chatController = chatController;
		}

		//  METHODS

		public override void Initialize()
		{
			this.chatController.Initialize();
		}

		public override void Deinitialize()
		{
			this.chatController.Dispose();
		}
	}
}
