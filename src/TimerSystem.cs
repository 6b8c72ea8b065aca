/*
 * Counts down a duration through per-frame calls to UpdateTimer. Each active call fires
 * TimerUpdatedSignal with the rounded seconds left. TimerHalfPassedSignal fires once per run, and
 * TimerEndSignal fires when the time reaches zero. InitializeTimer must come first, and
 * UpdateTimer does nothing before that, after the end, or after DeinitializeTimer.
 */
using Evlemex.OpenCoop.Signal;
using Evlemex.Signal;
using UnityEngine;

namespace Evlemex.OpenCoop
{
    public class TimerSystem : ITimerSystem
    {
        private readonly ISignalSystemFacade signalSystemFacade;

        private float duration;
        private float halfDuration;
        private bool isUpdating;
        private bool timerHalfPassed;

        public TimerSystem(ISignalSystemFacade signalSystemFacade)
        {
            this.signalSystemFacade = signalSystemFacade;
        }

        public void InitializeTimer(float duration)
        {
            this.duration = duration;
            // Fixed when the timer starts, so the half point is measured against the starting
            // duration; for example, 10 gives 5.
            halfDuration = duration / 2;
            isUpdating = true;

            timerHalfPassed = false;
        }

        public void UpdateTimer()
        {
            if (!isUpdating)
            {
                return;
            }

            duration -= Time.deltaTime;
            int roundDuration = Mathf.RoundToInt(duration);

            signalSystemFacade.FireSignal<TimerUpdatedSignal>(new TimerUpdatedSignal(roundDuration));

            // Compares the rounded value. With a duration of 10, a remaining 5.4 rounds to 5,
            // which is at most 5, so the half signal fires then.
            if(roundDuration <= halfDuration)
            {
                OnTimerHalfPassed();
            }

            if (duration <= 0)
            {
                // Updating stops before TimerEndSignal fires, so a handler of that signal can call
                // InitializeTimer without the restart being cancelled afterwards.
                DeinitializeTimer();
                OnTimerEnd();
            }
        }

        public void DeinitializeTimer()
        {
            isUpdating = false;
        }

        private void OnTimerEnd()
        {
            signalSystemFacade.FireSignal<TimerEndSignal>(new TimerEndSignal());
        }

        private void OnTimerHalfPassed()
        {
            if (timerHalfPassed)
                return;

            signalSystemFacade.FireSignal<TimerHalfPassedSignal>(new TimerHalfPassedSignal());
            timerHalfPassed = true;
        }
    }
}
