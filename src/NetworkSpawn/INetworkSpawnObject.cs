/*
 * Networked object contract for host spawn responses: register, spawn returning a NetworkIdentity,
 * and manage a spawned identity with an authority flag.
 */
using Mirror;
using UnityEngine;

namespace Evlemex.OpenCoop.NetworkSpawn
{
    public interface INetworkSpawnObject
    {
        NetworkIdentity networkIdentity_INetworkSpawnObject { get; }

        void OnHostNetworkSpawnResponseRegister();

        /// <summary>
        /// Unlike the other two responses, this one returns the NetworkIdentity it produces.
        /// </summary>
        NetworkIdentity OnHostNetworkSpawnResponseSpawn();

        void OnHostNetworkSpawnResponseManage(NetworkIdentity spawnedNetworkIdentity, bool hasAutority);
    }
}
