/*
 * Overrides only Tick, which calls UpdateSystem on the lag-compensation facade once per tick. It
 * overrides neither Initialize nor Deinitialize, so the facade gets no setup or teardown calls
 * from this component.
 */
using Evlemex.OpenCoop.HybridLagCompensation;
using Evlemex.States;

namespace Evlemex.OpenCoop.States
{
    public class HybridLagCompensationSystemComponent : PrimitiveComponent
    {
		//  PROPERTIES

		//  FIELDS

		IHybridLagCompensationSystemFacade hybridLagCompensationFacade;

		//  CONSTRUCTORS

		public HybridLagCompensationSystemComponent(IHybridLagCompensationSystemFacade hybridLagCompensationFacade) 
		{
			this.hybridLagCompensationFacade = hybridLagCompensationFacade;
		}

		//  METHODS

		public override void Tick() 
		{
			this.hybridLagCompensationFacade.UpdateSystem();
		}
	}
}
