/*
 * Updates the timer facade from FixedTick, while Tick is overridden with an empty body. Timer
 * progress therefore follows FixedTick calls, not per-frame ticks. Any countdown a controller
 * starts depends on this component being in the active state.
 */
using Evlemex.States;

namespace Evlemex.OpenCoop.States
{
	public class TimerSystemComponent : PrimitiveComponent
	{
		//  PROPERTIES

		//  FIELDS

		ITimerSystemFacade timerSystemFacade;

		//  CONSTRUCTORS

		public TimerSystemComponent(ITimerSystemFacade timerSystemFacade)
		{
			this.timerSystemFacade = timerSystemFacade;
		}

		//  METHODS

		public override void FixedTick()
		{
			this.timerSystemFacade.UpdateTimer();
		}

		public override void Tick()
        {
        }
	}
}
