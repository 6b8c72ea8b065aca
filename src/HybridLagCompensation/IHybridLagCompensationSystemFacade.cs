/*
 * Facade declaring the lag compensation system's two members, the interval check and update.
 */
namespace Evlemex.OpenCoop.HybridLagCompensation
{
    public interface IHybridLagCompensationSystemFacade
    {
        bool CheckPlayerControlInteractionInterval(double lastInteractionSendTime);

        void UpdateSystem();

    }
}
