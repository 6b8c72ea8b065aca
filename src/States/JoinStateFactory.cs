/*
 * Builds the join state from a JoinUIComponent and a TimerSystemComponent, all created through the
 * container. The timer component is what updates the timer facade while this state holds it.
 */
using Evlemex.States;
using Zenject;

namespace Evlemex.OpenCoop.States
{
	public class JoinStateFactory : StateFactory
    {
		//  PROPERTIES

		//  FIELDS

		//  CONSTRUCTORS

		public JoinStateFactory(DiContainer container) : base(container)
		{
		}

		//  METHODS

		public override CompositeComponent Create()
		{
			state = this.container.Instantiate<JoinState>();
			state.AddComponent(this.container.Instantiate<JoinUIComponent>());
			state.AddComponent(this.container.Instantiate<TimerSystemComponent>());

			return state;
		}
	}
}
