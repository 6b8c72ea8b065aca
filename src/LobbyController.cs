/*
 * Shows the lobby view when initialized and switches the state machine to the pre-game state,
 * except when running headless as a dedicated server. Dispose hides the view.
 */
using UnityEngine;
using Zenject;
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.States;
using Evlemex.UI;
using Evlemex.OpenCoop.PlayFab;
using Evlemex.OpenCoop.States;

namespace Evlemex.OpenCoop
{
    public class LobbyController : MonoBehaviour, ILobbyController, ILobbyListener, IView
    {
        private ILobbyView lobbyView;
        private IPlayFabLobbySystemSettings playFabLobbySystemSettings;
        private IRoot rootFacade;
        private EvlemexNetworkRoomManager evlemexNetworkRoomManager;

        #region Installing
        [Inject]
        public void Inject(ILobbyView lobbyView, IRoot rootFacade, IPlayFabLobbySystemSettings playFabLobbySystemSettings, EvlemexNetworkRoomManager evlemexNetworkRoomManager)
        {
            this.lobbyView = lobbyView;
            this.rootFacade = rootFacade;
            this.evlemexNetworkRoomManager = evlemexNetworkRoomManager;
            this.playFabLobbySystemSettings = playFabLobbySystemSettings;
        }

        public void Initialize()
        {
            // Open by Dedicated Server
            if (Application.isBatchMode && !playFabLobbySystemSettings.OnlyMirror)
                return;
            Show();
        }

        public void Dispose()
        {
            Hide();
        }
        #endregion

        public void Show()
        {
            lobbyView.Show();
            // Showing the lobby also moves to the pre-game state, so each Show call creates a new
            // state.
            rootFacade.CreateNewState<PreGameStateFactory>();
        }

        public void Hide()
        {
            lobbyView.Hide();
        }
    }
}
