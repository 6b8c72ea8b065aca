/*
 * Wraps an injected IHybridLagCompensationSystem and forwards both calls to it unchanged,
 * returning the system's interval-check result as is.
 */
namespace Evlemex.OpenCoop.HybridLagCompensation
{
    public class HybridLagCompensationSystemFacade : IHybridLagCompensationSystemFacade
    {
        private readonly IHybridLagCompensationSystem hybridLagCompensationSystem;

        /// <summary>
        /// The reference is stored without a null check, so a null argument only surfaces as an
        /// exception on the first forwarded call.
        /// </summary>
        public HybridLagCompensationSystemFacade(IHybridLagCompensationSystem hybridLagCompensationSystem)
        {
            this.hybridLagCompensationSystem = hybridLagCompensationSystem;
        }

        public bool CheckPlayerControlInteractionInterval(double lastInteractionSendTime)
        {
            return hybridLagCompensationSystem.CheckPlayerControlInteractionInterval(lastInteractionSendTime);
        }

        public void UpdateSystem()
        {
            hybridLagCompensationSystem.UpdateSystem();
        }
    }
}
