using PlayFab.Multiplayer;
using Zenject;

namespace Evlemex.OpenCoop.Views
{
    public class PreGameLobbyPlayerPool<T> : MonoMemoryPool<PFEntityKey, T> where T : PreGameLobbyPlayer
    {
        protected override void OnCreated(T button)
        {
            base.OnCreated(button);
        }

        /// <summary>
        /// Runs on each Spawn and binds the row to the given entity key.
        /// </summary>
        protected override void Reinitialize(PFEntityKey entityKey, T button)
        {
            button.Initialize(entityKey);
        }

        protected override void OnDespawned(T button)
        {
            button.Deinitialize();
            base.OnDespawned(button);
        }

        /// <summary>
        /// The owner and local markers are set after spawning, because Initialize does not set
        /// them.
        /// </summary>
        public void UpdateOwner(T button)
        {
            button.UpdateOwner();
        }

        public void UpdateLocalPlayer(T button)
        {
            button.UpdateLocalPlayer();
        }
    }
}
