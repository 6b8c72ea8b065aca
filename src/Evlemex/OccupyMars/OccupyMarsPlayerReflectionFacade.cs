/*
 * Adds a method that logs the network id at error level and then runs the inherited OnAnimation
 * for that id.
 */
using Evlemex.OpenCoop.PlayerReflection;
using UnityEngine;
using Zenject;

namespace Evlemex.OccupyMars
{
    public class OccupyMarsPlayerReflectionFacade : PlayerReflectionSystemFacade
    {
        public OccupyMarsPlayerReflectionFacade(IPlayerReflectionSystem playerReflectionSystem) : base(playerReflectionSystem)
        {

        }

        public void TestInteractionObjectMethodOnIntertact(uint networkId)
        {
            Debug.LogError("OccupyMarsPlayerReflectionFacade" + networkId);
            OnAnimation(networkId);

        }
    }
}
