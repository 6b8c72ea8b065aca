/*
 * Ties the main menu controller to this component's lifecycle. Initialize initializes the
 * controller and Deinitialize disposes it, so the controller lives exactly as long as this
 * component is active.
 */
using Evlemex.States;
using Evlemex.UI;

namespace Evlemex.OpenCoop.States
{
	public class MainMenuUIComponent : PrimitiveComponent
	{
		//  PROPERTIES

		//  FIELDS

		IMainMenuController mainMenuController;

		//  CONSTRUCTORS

		public MainMenuUIComponent(IMainMenuController mainMenuController)
		{
			this.mainMenuController = mainMenuController;
		}

		//  METHODS

		public override void Initialize()
		{
			this.mainMenuController.Initialize();
		}
		
		public override void Deinitialize()
		{
			this.mainMenuController.Dispose();
		}
	}
}
