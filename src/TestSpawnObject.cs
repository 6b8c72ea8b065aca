/*
 * Test harness for spawning treePrefab over the network. Keys or context menu entries start either
 * a register-and-spawn flow or a spawn-without-register flow on the local player, with this object
 * as the callback target. The callbacks register the prefab with the Mirror client, create the
 * instance on the server and log the spawned identity together with an authority flag.
 */
using Mirror;
using Evlemex.OpenCoop.MirrorAsset;
using Zenject;
using Evlemex.OpenCoop.NetworkSpawn;
using UnityEngine;

namespace Evlemex.OpenCoop
{
    [RequireComponent(typeof(NetworkIdentity))]
    public class TestSpawnObject : NetworkBehaviour, INetworkSpawnObject
    {
        /// <summary>
        /// Typed as NetworkIdentity, so the prefab always carries the component that Mirror
        /// registration and spawning need.
        /// </summary>
        public NetworkIdentity treePrefab;

        public NetworkIdentity networkIdentity_INetworkSpawnObject => GetIdentity_INetworkSpawnObject();

        private EvlemexNetworkRoomManager roomManager_INetworkSpawnObject;

        [Inject]
        public void Inject(EvlemexNetworkRoomManager roomManager)
        {
            this.roomManager_INetworkSpawnObject = roomManager;
        }

        public NetworkIdentity GetIdentity_INetworkSpawnObject()
        {
            return netIdentity;
        }

        public void OnHostNetworkSpawnResponseRegister()
        {
            UnityEngine.Debug.LogError("Register ");

            // A Mirror client can only create spawned objects whose prefab it has registered.
            NetworkClient.RegisterPrefab(treePrefab.gameObject);
        }

        public NetworkIdentity OnHostNetworkSpawnResponseSpawn()
        {
            // The instance is placed one unit above this object, with no rotation.
            GameObject ufoObject = Instantiate(treePrefab.gameObject, transform.position + new Vector3(0, 1, 0), Quaternion.identity);

            // NetworkServer.Spawn needs an active server, so this callback only works where the
            // host runs it.
            NetworkServer.Spawn(ufoObject);

            return ufoObject.GetComponent<NetworkIdentity>();
        }

        /// <summary>
        /// Only logs the spawned object; the message depends on whether this client has authority
        /// over it.
        /// </summary>
        public void OnHostNetworkSpawnResponseManage(NetworkIdentity spawnedNetworkIdentity, bool hasAutority)
        {
            if(hasAutority)
            {
                UnityEngine.Debug.LogError("Has autority, manage object: " + spawnedNetworkIdentity.gameObject);
            }
            else
            {
                UnityEngine.Debug.LogError("Has not autority, manage object: " + spawnedNetworkIdentity.gameObject);
            }
        }

        [ContextMenu("RegisterAndSpawn")]
        private void RegisterAndSpawn()
        {
            UnityEngine.Debug.LogError("RegisterAndSpawn");

            roomManager_INetworkSpawnObject.LocalPlayer.RegisterAndSpawnStart(this);
        }

        [ContextMenu("SpawnWithoutRegister")]
        private void SpawnWithoutRegister()
        {
            UnityEngine.Debug.LogError("SpawnWithoutRegister");

            roomManager_INetworkSpawnObject.LocalPlayer.SpawnWithoutRegisterStart(this);
        }
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.C))
            {
                UnityEngine.Debug.LogError("UFOOO");

                RegisterAndSpawn();
            }

            if (Input.GetKeyDown(KeyCode.D))
            {
                UnityEngine.Debug.LogError("UFOOO");

                SpawnWithoutRegister();
            }

            if (Input.GetKeyDown(KeyCode.S))
            {
                // S registers the prefab locally at once, outside either flow.
                NetworkClient.RegisterPrefab(treePrefab.gameObject);
            }
        }
    }
}
