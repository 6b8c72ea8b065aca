/*
 * Manages the login screen and hands off to the main menu once the player is logged in; its
 * dependencies are injected into fields. Show skips the login view if the player is already logged
 * in. Otherwise it subscribes to the login result signal and shows the view. A successful result
 * shows the main menu and invitation controllers and hides the login screen. The buttons start the
 * login flows on the PlayFab login system.
 */
using Evlemex.OpenCoop.PlayFab;
using Evlemex.OpenCoop.Signal;
using Evlemex.Signal;
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop
{
    public class LoginController : MonoBehaviour, ILoginController, ILoginListener
    {
        [Inject]
        private ILoginView loginView;
        [Inject]
        private IPlayFabLoginSystemFacade playFabLoginSystemFacade;
        [Inject]
        private ISignalSystemFacade signalSystemFacade;

        [Inject]
        private IMainMenuController mainMenuController;
        [Inject]
        private IInvitationController invitationController;

        public void Show()
        {
            // Some time will pass if not logged is called
            if (playFabLoginSystemFacade.IsLoggedIn())
            {
                // When already logged in, the login view is never shown and no result subscription
                // is made.
                mainMenuController.Show();
                invitationController.Show();
                Hide();
                return;
            }

            SubscribeSignals();
            loginView.Show();
        }

        public void Hide()
        {
            UnSubscribeSignals();
            loginView.Hide();
        }

        private void SubscribeSignals()
        {
            signalSystemFacade.SubscribeSignal<PlayFabLogin_ResultSignal>(OnLoginResultSignalCallback);
        }

        private void UnSubscribeSignals()
        {
            signalSystemFacade.UnsubscribeSignal<PlayFabLogin_ResultSignal>(OnLoginResultSignalCallback);
        }

        private void OnLoginResultSignalCallback(PlayFabLogin_ResultSignal signal)
        {
            // A failed login keeps the login view open and the subscription in place, so a later
            // attempt can still report its result.
            if (signal.LoginSucceeded)
            {
                mainMenuController.Show();
                invitationController.Show();
                Hide();
            }
        }

        #region InputCallbacks
        public void OnAutoLoginClick()
        {
            playFabLoginSystemFacade.PlayAutoLogin();
        }

        public void OnCreateNewCustomIDAccountClick()
        {
            playFabLoginSystemFacade.PlayFabLoginWithNewCustomID();
        }

        public void ShowCustomIDPanelOnClick()
        {
            loginView.ShowSpecificLoginPanel(true);
        }

        public void OnLoginWithExistCustomIDClick()
        {
            string specificID = loginView.SpecificID;
            // An empty ID is not sent, but the custom ID panel closes either way.
            if (specificID != "")
            {
                playFabLoginSystemFacade.PlayFabLoginWithExistCustomID(specificID);
            }
            loginView.ShowSpecificLoginPanel(false);
        }

        public void OnLoginWithSteamAccountClick()
        {
            playFabLoginSystemFacade.PlayFabLoginWithSteam();
        }
        #endregion
    }
}
