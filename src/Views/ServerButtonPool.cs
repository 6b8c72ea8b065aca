/*
 * Pools server list buttons keyed by discovery response. Spawn initializes the button with the
 * response, and despawning deactivates it through the base pool and then deinitializes it.
 * RefreshButton updates a button that is already on screen.
 */
using Evlemex.OpenCoop.MirrorAsset;
using Zenject;

namespace Evlemex.OpenCoop.Views
{
    public class ServerButtonPool<T> : MonoMemoryPool<BaseEvlemexDiscoveryResponse, T> where T: BaseServerButton
    {
        protected override void OnCreated(T item)
        {
            base.OnCreated(item);
        }

        protected override void Reinitialize(BaseEvlemexDiscoveryResponse serverResponse, T button)
        {
            button.Initialize(serverResponse);
        }

        protected override void OnDespawned(T item)
        {
            base.OnDespawned(item);
            item.Deinitialize();
        }

        public void RefreshButton(BaseEvlemexDiscoveryResponse serverResponse, T button)
        {
            button.RefeshButton(serverResponse);
        }
    }
}
