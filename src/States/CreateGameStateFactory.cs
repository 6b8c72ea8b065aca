/*
 * Builds the create-game state: a CreateGameState holding one CreateGameUIComponent. Both come
 * from the Zenject container, so their constructor dependencies are injected. The result is stored
 * in the inherited state field and returned.
 */
using Evlemex.States;
using Zenject;

namespace Evlemex.OpenCoop.States
{
	public class CreateGameStateFactory : StateFactory
	{
		//  PROPERTIES

		//  FIELDS

		//  CONSTRUCTORS

		public CreateGameStateFactory(DiContainer container) : base(container)
		{
		}

		//  METHODS

		public override CompositeComponent Create()
		{
			state = this.container.Instantiate<CreateGameState>();
		    state.AddComponent(this.container.Instantiate<CreateGameUIComponent>());

			return state;
		}
	}
}
