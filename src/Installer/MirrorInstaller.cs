/*
 * Makes the Mirror network room manager, its authenticator and its discovery component injectable.
 * If a room manager already exists in the loaded scenes, all three are located by scene search.
 * Otherwise the serialized manager reference is cloned, and the other two are read from the
 * clone's properties.
 */
using Evlemex.OpenCoop.MirrorAsset;
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop.Installer
{
    public class MirrorInstaller : MonoInstaller
    {
        [SerializeField] private EvlemexNetworkRoomManager evlemexNetworkRoomManager;

        public override void InstallBindings()
        {
            if (TryFindManager())
            {
                FindInstances();   
            }
            else
            {
                // The field is replaced by the clone, so the bound manager and the two objects
                // read from it all come from the copy now in the scene.
                evlemexNetworkRoomManager = Instantiate(evlemexNetworkRoomManager);
                BindInstances();
            }
        }

        private bool TryFindManager()
        {
            if (FindObjectOfType<EvlemexNetworkRoomManager>())
            {
                return true;
            }

            return false;
        }

        private void FindInstances()
        {
            // Each type is searched for on its own, so the three bound objects are whichever
            // instances Unity finds, not necessarily parts of the same manager.
            Container
                .BindInstance(FindObjectOfType<EvlemexNetworkRoomManager>());
            Container
                .BindInstance(FindObjectOfType<EvlemexNetworkAuthenticator>());
            Container
                .BindInstance(FindObjectOfType<EvlemexNetworkDiscovery>());
        }
        
        private void BindInstances()
        {
            Container
                .BindInstance(evlemexNetworkRoomManager);
            Container
                .BindInstance(evlemexNetworkRoomManager.EvlemexNetworkAuthenticator);
            Container
                .BindInstance(evlemexNetworkRoomManager.EvlemexNetworkDiscovery);
        }
    }
}
