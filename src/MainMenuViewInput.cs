/*
 * Relays main menu button clicks to the injected listener; each handler forwards to the same-named
 * listener method and is skipped while none is set.
 */
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop
{
    public class MainMenuViewInput : MonoBehaviour
    {
        private IMainMenuListener mainMenuListener;

        /// <summary>
        /// Zenject calls this method to supply the listener.
        /// </summary>
        [Inject]
        public void Inject(IMainMenuListener mainMenuListener)
        {
            this.mainMenuListener = mainMenuListener;
        }

        public void OnCreateButton()
        {
            mainMenuListener?.OnCreateButton();
        }

        public void OnJoinButton()
        {
            mainMenuListener?.OnJoinButton();
        }

        public void OnSearchRoomButton()
        {
            mainMenuListener?.OnSearchRoomButton();
        }
    }
}
