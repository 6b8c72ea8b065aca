/*
 * Pools Mirror room player entries. Spawn initializes an entry from the room player, and
 * despawning deinitializes it before the base pool deactivates it. OnReadyStatusChanged forwards a
 * ready change to a given entry for repainting.
 */
using Evlemex.OpenCoop.MirrorAsset;
using Zenject;

namespace Evlemex.OpenCoop.Views
{
    public class PreGameMirrorLobbyPlayerPool<T> : MonoMemoryPool<EvlemexNetworkRoomPlayer, T> where T : PreGameMirrorLobbyPlayer
    {
        protected override void OnCreated(T button)
        {
            base.OnCreated(button);
        }

        protected override void Reinitialize(EvlemexNetworkRoomPlayer evlemexNetworkRoomPlayer, T button)
        {
            button.Initialize(evlemexNetworkRoomPlayer);
        }

        protected override void OnDespawned(T button)
        {
            button.Deinitialize();
            base.OnDespawned(button);
        }

        public void OnReadyStatusChanged(bool status, T button)
        {
            button.OnReadyStatusChanged(status);
        }
    }
}
