/*
 * Implements IHybridLagCompensationSystem: CheckPlayerControlInteractionInterval returns true for
 * any send time, and UpdateSystem does nothing.
 */
using UnityEngine;

namespace Evlemex.OpenCoop.HybridLagCompensation
{
    public class HybridLagCompensationSystem : IHybridLagCompensationSystem
    {
       
        public bool CheckPlayerControlInteractionInterval(double lastInteractionSendTime)
        {
           return true;
        }
        
        public void UpdateSystem()
        {
        }
    }
}
