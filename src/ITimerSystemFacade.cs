/*
 * Timer facade with the same three members: initialize, deinitialize, update.
 */
namespace Evlemex.OpenCoop
{
    public interface ITimerSystemFacade
    {
        void InitializeTimer(float duration);

        void DeinitializeTimer();

        void UpdateTimer();
    }
}
