/*
 * Lag compensation contract: a per-call update plus a check on an interaction send time.
 */
namespace Evlemex.OpenCoop.HybridLagCompensation
{
    public interface IHybridLagCompensationSystem
    {
        bool CheckPlayerControlInteractionInterval(double lastInteractionSendTime);

        void UpdateSystem();
    }
}
