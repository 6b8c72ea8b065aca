/*
 * Pools chat lines keyed by the lobby message signal. Zenject passes the signal to Reinitialize on
 * each Spawn, and OnDespawned first lets the base pool deactivate the object, then clears its
 * text.
 */
using Evlemex.OpenCoop.Signal;
using Zenject;

namespace Evlemex.OpenCoop.Views
{
    public class ChatMessagePool<T> : MonoMemoryPool<LobbyMessageReceivedSignal, T> where T: ChatMessage
    {
        protected override void OnCreated(T item)
        {
            base.OnCreated(item);
        }

        protected override void Reinitialize(LobbyMessageReceivedSignal lobbyMessageReceivedSignal, T button)
        {
            button.Initialize(lobbyMessageReceivedSignal);
        }

        protected override void OnDespawned(T item)
        {
            base.OnDespawned(item);
            item.Deinitialize();
        }

        /// <summary>
        /// Refills a line that is already spawned, without going through Spawn.
        /// </summary>
        public void RefreshButton(LobbyMessageReceivedSignal lobbyMessageReceivedSignal, T button)
        {
            button.RefreshButton(lobbyMessageReceivedSignal);
        }
    }
}
