/*
 * Ties the join controller to this component's lifecycle. Initialize initializes the controller
 * and Deinitialize disposes it, with nothing added.
 */
using Evlemex.States;
using Evlemex.UI;

namespace Evlemex.OpenCoop.States
{
	public class JoinUIComponent : PrimitiveComponent
	{
		//  PROPERTIES

		//  FIELDS

		IJoinController joinController;

		//  CONSTRUCTORS

		public JoinUIComponent(IJoinController joinController)
		{
			this.joinController = joinController;
		}

		//  METHODS

		public override void Initialize()
		{
			this.joinController.Initialize();
		}

		public override void Deinitialize()
		{
			this.joinController.Dispose();
		}
	}
}
