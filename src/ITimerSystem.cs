/*
 * Timer contract: initialize with a float duration, update it, then deinitialize.
 */
namespace Evlemex.OpenCoop
{
    public interface ITimerSystem
    {
        void InitializeTimer(float duration);

        void UpdateTimer();

        void DeinitializeTimer();
    }
}
