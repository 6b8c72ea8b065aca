/*
 * Relays login UI clicks to an injected login listener, where each handler calls the listener
 * method of the same name and does nothing while no listener is set.
 */
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop
{
    public class LoginViewInput : MonoBehaviour
    {
        /// <summary>
        /// Filled by Zenject field injection; it stays null if no binding supplies it.
        /// </summary>
        [Inject] private ILoginListener loginListener;

        public void OnAutoLoginClick()
        {
            loginListener?.OnAutoLoginClick();
        }

        public void OnCreateNewCustomIDAccountClick()
        {
            loginListener?.OnCreateNewCustomIDAccountClick();
        }

        public void OnLoginWithExistCustomIDClick()
        {
            loginListener?.OnLoginWithExistCustomIDClick();
        }

        public void OnLoginWithSteamAccountClick()
        {
            loginListener?.OnLoginWithSteamAccountClick();
        }

        public void ShowCustomIDPanelOnClick()
        {
            loginListener?.ShowCustomIDPanelOnClick();
        }
    }
}
