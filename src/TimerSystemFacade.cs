/*
 * Forwards start, per-frame update and stop calls unchanged to ITimerSystem. The caller must call
 * UpdateTimer every frame for the countdown to advance.
 */
namespace Evlemex.OpenCoop
{
    public class TimerSystemFacade : ITimerSystemFacade
    {
        private readonly ITimerSystem timerSystem;

        public TimerSystemFacade(ITimerSystem timerSystem)
        {
            this.timerSystem = timerSystem;
        }

        public void DeinitializeTimer()
        {
            timerSystem.DeinitializeTimer();
        }

        public void InitializeTimer(float duration)
        {
            timerSystem.InitializeTimer(duration);
        }

        public void UpdateTimer()
        {
            timerSystem.UpdateTimer();
        }
    }
}
