/*
 * Pools buttons for PlayFab lobby search results. Each Spawn passes a LobbySearchResult to
 * Reinitialize, which initializes the button. Despawning deinitializes the button before the base
 * pool deactivates it, which is the reverse of the order in ServerButtonPool.
 */
using PlayFab.Multiplayer;
using Zenject;

namespace Evlemex.OpenCoop.Views
{
    public class OnlineServerButtonPool<T> : MonoMemoryPool<LobbySearchResult, T> where T: BaseOnlineServerButton
    {
        protected override void OnCreated(T item)
        {
            base.OnCreated(item);
        }
        
        protected override void Reinitialize(LobbySearchResult lobby, T button)
        {
            button.Initialize(lobby);
        }

        protected override void OnDespawned(T item)
        {
            // Deinitialize runs while the object is still active.
            item.Deinitialize();
            base.OnDespawned(item);
        }

        public void RefreshButton(LobbySearchResult lobby, T button)
        {
            /*
             * ロビー情報をリフレッシュしますが
             * Zenjectの制限（バインドするIMemory～のFactoryクラスのインターフェース）により
             * LobbySearchResult以外のPlayerDataを使用した情報の入力作業をできなくさせます
             * Reinitializeはただ呼び出しただけ
             */
            Reinitialize(lobby, button);
        }
    }
}
