/*
 * Ties the PlayFab server controller to this component's lifecycle. Initialize initializes the
 * controller and Deinitialize disposes it. GameStateFactory adds this component only in batch
 * mode, in place of the game and chat UI.
 */
using Evlemex.States;
using Evlemex.UI;

namespace Evlemex.OpenCoop.States
{
    public class PlayFabServerUIComponent : PrimitiveComponent
	{
		//  PROPERTIES

		//  FIELDS

		IPlayFabServerController playFabServerController;

		//  CONSTRUCTORS

		public PlayFabServerUIComponent(IPlayFabServerController playFabServerController)
		{
			this.playFabServerController = playFabServerController;
		}

		//  METHODS

		public override void Initialize()
		{
			this.playFabServerController.Initialize();
		}

		public override void Deinitialize()
		{
			this.playFabServerController.Dispose();
		}
	}
}
