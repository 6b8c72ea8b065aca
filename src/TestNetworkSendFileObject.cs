/*
 * Measures how long a test payload takes to travel through the local player's file-sending path.
 * TestConnectionSpeed builds the payload, records the send time and passes this object to SendFile
 * as the target of the OnPackageDelivered callback.
 */
using Mirror;
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.OpenCoop.Keys;
using System.Collections.Generic;
using Zenject;
using Evlemex.OpenCoop.NetworkSendFile;
using UnityEngine;

namespace Evlemex.OpenCoop
{
    [RequireComponent(typeof(NetworkIdentity))]
    public class TestNetworkSendFileObject : NetworkBehaviour, INetworkSendFile
    {
        public NetworkIdentity networkIdentity_INetworkSendFileObject => GetIdentity_INetworkSendFileObject();

        private EvlemexNetworkRoomManager roomManager_INetworkSendFileObject;

        [SerializeField]
        private int packages10KBCount = 1;

        /// <summary>
        /// Stays 0 until the first send, so OnPackageDelivered logs nothing before then.
        /// </summary>
        private double sendTime;

        [Inject]
        public void Inject_INetworkSendFileObject(EvlemexNetworkRoomManager roomManager)
        {
            this.roomManager_INetworkSendFileObject = roomManager;
        }

        public NetworkIdentity GetIdentity_INetworkSendFileObject()
        {
            return netIdentity;
        }

        [UnityEngine.ContextMenu("TestConnectionSpeed")]
        public void TestConnectionSpeed()
        {
            byte[] file = ((TextAsset)UnityEngine.Resources.Load(Keys.Keys.NetworkSendFile.FILE_10KB_NAME, typeof(TextAsset))).bytes;

            // Capacity is set to the final size; for example, a 10240-byte asset with a count of 3
            // gives 30720 bytes, logged as 30 KB.
            List<byte> bufor = new List<byte>(file.Length * packages10KBCount);

            for (int i = 0; i < packages10KBCount; ++i)
            {
                bufor.AddRange(file);
            }

            sendTime = NetworkTime.time;

            UnityEngine.Debug.LogError("Package size: " + (bufor.Count / 1024f) + " KB");

            roomManager_INetworkSendFileObject.LocalPlayer.SendFile(this, bufor.ToArray(), sendTime);
        }

        public void OnPackageDelivered(double transferTime)
        {
            if (sendTime > 0)
            {
                // The value is multiplied by 1000 for the ms label, so 0.125 is logged as 125 ms.
                UnityEngine.Debug.LogError("Package transfered in " + (transferTime * 1000) + " ms");
            }
        }
    }
}
