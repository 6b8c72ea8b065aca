/*
 * Ties the game controller to this component's lifecycle. Unlike the other UI components,
 * Deinitialize calls the controller's Deinitialize rather than Dispose.
 */
using Evlemex.States;
using Evlemex.UI;

namespace Evlemex.OpenCoop.States
{
	public class GameUIComponent : PrimitiveComponent
	{
		//  PROPERTIES

		//  FIELDS

		IGameController gameController;

		//  CONSTRUCTORS

		public GameUIComponent(IGameController gameController)
		{
			this.gameController = gameController;
		}

		//  METHODS

		public override void Initialize()
		{
			this.gameController.Initialize();
		}
	
		public override void Deinitialize()
		{
			this.gameController.Deinitialize();
		}
	}
}
