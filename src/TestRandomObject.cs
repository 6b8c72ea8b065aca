/*
 * Test harness for networked random values. Pressing C asks the local player for an int between 0
 * and 50, and pressing D asks for a float between 2.4 and 4.6. This object is passed along, so the
 * result comes back in the matching OnHostNetworkRandomResponse callback, which only logs it.
 */
using Mirror;
using Evlemex.OpenCoop.MirrorAsset;
using Zenject;
using Evlemex.OpenCoop.NetworkRandom;
using UnityEngine;

namespace Evlemex.OpenCoop
{
    [RequireComponent(typeof(NetworkIdentity))]
    public class TestRandomObject : NetworkBehaviour, INetworkRandomObject
    {
        public NetworkIdentity networkIdentity_INetworkRandomObject => GetIdentity_INetworkRandomObject();

        private EvlemexNetworkRoomManager roomManager_INetworkRandomObject;

        [Inject]
        public void Inject_INetworkRandom(EvlemexNetworkRoomManager roomManager)
        {
            this.roomManager_INetworkRandomObject = roomManager;
        }

        public NetworkIdentity GetIdentity_INetworkRandomObject()
        {
            return netIdentity;
        }

        public void OnHostNetworkRandomResponseInt(int result)
        {
            UnityEngine.Debug.LogError("Random result " + result);
        }

        public void OnHostNetworkRandomResponseFloat(float result)
        {
            UnityEngine.Debug.LogError("Random result " + result);
        }

        /// <summary>
        /// The bounds are passed on unchanged; GetRandomValueInt decides whether maxValue is
        /// inclusive.
        /// </summary>
        public void GetRandomInt(int minValue, int maxValue)
        {
            roomManager_INetworkRandomObject.LocalPlayer.GetRandomValueInt(this, minValue, maxValue);
        }

        public void GetRandomFloat(float minValue, float maxValue)
        {
            roomManager_INetworkRandomObject.LocalPlayer.GetRandomValueFloat(this, minValue, maxValue);
        }

        /// <summary>
        /// Polled every frame; TestSpawnObject's Update also binds C and D, so both objects react
        /// when both are active.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.C))
            {
                UnityEngine.Debug.LogError("GetRandomInt");
                GetRandomInt(0, 50);
            }

            if (Input.GetKeyDown(KeyCode.D))
            {
                UnityEngine.Debug.LogError("GetRandomFloat");
                GetRandomFloat(2.4f, 4.6f);
            }
        }
    }
}
