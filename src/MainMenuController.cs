/*
 * Starts the main menu and picks a path from the lobby settings. In Mirror-only mode it just shows
 * the main menu view. Otherwise it points the room manager's online and room scenes at the
 * gameplay scene. In batch mode it then completes the current root state and loads the gameplay
 * scene straight away, with no UI. Outside batch mode it loads the offline additional scenes and
 * shows the login controller. The button handlers ask the root facade to create the state for
 * create, join or search.
 */
using UnityEngine.SceneManagement;
using Evlemex.States;
using Zenject;
using PlayFab;
using UnityEngine;
using Mirror;
using Evlemex.OpenCoop.States;
using Evlemex.OpenCoop.MirrorAsset;

namespace Evlemex.OpenCoop
{
    public class MainMenuController : MonoBehaviour, IMainMenuController, IMainMenuListener
    {
        private IMainMenuView mainMenuView;

        //Facades
        private IRoot rootFacade;
        private PlayFab.IPlayFabLobbySystemSettings playFabLobbySystemSettings;

        private ILoginController loginController;
        private EvlemexNetworkRoomManager evlemexNetworkRoomManager;

        [Inject]
        public void Inject(
            IMainMenuView mainMenuView,
            IRoot rootFacade,
            PlayFab.IPlayFabLobbySystemSettings playFabLobbySystemSettings,
            EvlemexNetworkRoomManager evlemexNetworkRoomManager,
            ILoginController loginController)
        {
            this.mainMenuView = mainMenuView;
            this.rootFacade = rootFacade;
            this.playFabLobbySystemSettings = playFabLobbySystemSettings;
            this.loginController = loginController;
            this.evlemexNetworkRoomManager = evlemexNetworkRoomManager;
        }

        public void Initialize()
        {
            if (!playFabLobbySystemSettings.OnlyMirror)
            {
                // Both scenes are set before any load so that later Mirror scene changes target
                // gameplay.
                evlemexNetworkRoomManager.onlineScene = evlemexNetworkRoomManager.GameplayScene;
                evlemexNetworkRoomManager.RoomScene = evlemexNetworkRoomManager.GameplayScene;

                // Batch mode is a run without graphics, so the server path skips every menu and
                // returns before the login or menu can be shown.
                if (Application.isBatchMode)
                {
                    rootFacade.CompleteCurrentState();
                    SceneManager.LoadSceneAsync(evlemexNetworkRoomManager.GameplayScene);

                    // When the server is not set to load extra scenes, this returns after only the
                    // gameplay scene was requested.
                    if (!evlemexNetworkRoomManager.LoadAdditonalScenesOnServer)
                    {
                        return;
                    }

                    foreach (string additionalScene in evlemexNetworkRoomManager.GameplayAdditionalScenes)
                    {
                        // The extra scenes load additively, so they sit alongside the gameplay
                        // scene instead of replacing it.
                        SceneManager.LoadSceneAsync(additionalScene, LoadSceneMode.Additive);
                    }

                    return;
                }
                else
                {
                    foreach (string additionalScene in evlemexNetworkRoomManager.OfflineAdditionalScenes)
                    {
                        SceneManager.LoadSceneAsync(additionalScene, LoadSceneMode.Additive);
                    }
                }
            }

            // On the non-batch PlayFab path this check is false, so control reaches the login
            // controller below.
            if (playFabLobbySystemSettings.OnlyMirror)
            {
                Show();
                return;
            }

            loginController.Show();
        }

        public void Dispose()
        {
            Hide();
        }

        public void OnCreateButton()
        {
            // The root facade builds the next state from the factory type, so each button maps to
            // exactly one state factory.
            rootFacade.CreateNewState<CreateGameStateFactory>();
        }

        public void OnJoinButton()
        {
            rootFacade.CreateNewState<JoinStateFactory>();
        }

        public void OnSearchRoomButton()
        {
            rootFacade.CreateNewState<SearchStateFactory>();
        }

        public void Show()
        {
            mainMenuView.Show();
        }

        public void Hide()
        {
            mainMenuView.Hide();
        }
    }
}
