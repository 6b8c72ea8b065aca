using Zenject;

namespace Evlemex.States
{
	/// <summary>
	/// Builds a state and its components through the scene's container.
	/// </summary>
	public abstract class StateFactory : IFactory<CompositeComponent>
	{
		//  FIELDS

		protected DiContainer container;
		protected CompositeComponent state;

		//  CONSTRUCTORS

		protected StateFactory(DiContainer container)
		{
			this.container = container;
		}

		//  METHODS

		public abstract CompositeComponent Create();
	}
}
