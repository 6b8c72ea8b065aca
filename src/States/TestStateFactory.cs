/*
 * Builds an empty TestState through the container, with no components added, and stores and
 * returns it.
 */
using Evlemex.States;
using Zenject;

namespace Evlemex.OpenCoop.States
{
    public class TestStateFactory : StateFactory
	{
		//  PROPERTIES

		//  FIELDS

		//  CONSTRUCTORS

		public TestStateFactory(DiContainer container) : base(container) { }

		//  METHODS

		public override CompositeComponent Create()
        {
			state = this.container.Instantiate<TestState>();

			return state;
		}
	}
}
