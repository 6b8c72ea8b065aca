/*
 * Ties the create-game controller to this component's lifecycle. Initialize initializes the
 * controller and Deinitialize disposes it. The controller arrives through the constructor, so it
 * must be bound in the container that instantiates this component.
 */
using Evlemex.States;
using Evlemex.UI;

namespace Evlemex.OpenCoop.States
{
	public class CreateGameUIComponent : PrimitiveComponent
	{
		//  PROPERTIES

		//  FIELDS

		ICreateGameController createGameController;

		//  CONSTRUCTORS

		public CreateGameUIComponent(ICreateGameController createGameController)
		{
			this.createGameController = createGameController;
		}

		//  METHODS

		public override void Initialize()
		{
			this.createGameController.Initialize();
		}

		public override void Deinitialize()
		{
			this.createGameController.Dispose();
		}
	}
}
