/*
 * Controls the create-game screen: Initialize shows the view and Dispose hides it. Creating a
 * lobby passes the view's response data and the network room manager to the create-game facade.
 * The back button asks the root to build a new main menu state, and the toggle flips password
 * visibility on the view.
 */
using Evlemex.States;
using Evlemex.UI;
using UnityEngine;
using Zenject;
using Evlemex.OpenCoop.PlayFab;
using Evlemex.OpenCoop.MirrorAsset;

namespace Evlemex.OpenCoop.Views
{
    public class CreateGameController : MonoBehaviour, ICreateGameController, ICreateGameListener, IView
    {
        private ICreateGameView createGameView;
        private ICreateGameSystemFacade createGameSystemFacade;

        private IRoot rootFacade;

        private EvlemexNetworkRoomManager evlemexNetworkRoomManager;

        [Inject]
        public void Inject(ICreateGameView createGameView, ICreateGameSystemFacade createGameSystemFacade,
            IRoot rootFacade, IPlayFabLoginSystemFacade playFabLoginSystemFacade, EvlemexNetworkRoomManager evlemexNetworkRoomManager)
        {
            this.createGameView = createGameView;
            this.createGameSystemFacade = createGameSystemFacade;
            this.rootFacade = rootFacade;
            this.evlemexNetworkRoomManager = evlemexNetworkRoomManager;
        }
        public void Initialize()
        {
            Show();
        }

        public void Dispose()
        {
            Hide();
        }

        /// <summary>
        /// Read from the view on each access, not cached.
        /// </summary>
        public string LobbyPassword => createGameView.LobbyPassword;

        public void OnCreateLobbyButton()
        {
            // The view's form data is read at click time and passed along with the room manager.
            createGameSystemFacade.InitializeLobby(createGameView.GetResponseData(), evlemexNetworkRoomManager);
        }

        public void OnBackButton()
        {
            // The root facade does the state switch, using the main menu state factory type.
            rootFacade.CreateNewState<States.MainMenuStateFactory>();
        }

        public void OnTogglePasswordButton()
        {
            createGameView.TogglePasswordVisibility();
        }

        public void Show()
        {
            createGameView.Show();
        }

        public void Hide()
        {
            createGameView.Hide();
        }
    }
}
