/*
 * Ties the pre-game controller to this component's lifecycle. Initialize initializes the
 * controller and Deinitialize disposes it, with no further logic.
 */
using Evlemex.States;
using Evlemex.UI;

namespace Evlemex.OpenCoop.States
{
    public class PreGameUIComponent: PrimitiveComponent
	{
		//  PROPERTIES

		//  FIELDS

		IPreGameController preGameController;

		//  CONSTRUCTORS

		public PreGameUIComponent(IPreGameController preGameController)
		{
			this.preGameController = preGameController;
		}

		//  METHODS

		public override void Initialize()
		{
			this.preGameController.Initialize();
		}

		public override void Deinitialize()
		{
			this.preGameController.Dispose();
		}
	}
}
