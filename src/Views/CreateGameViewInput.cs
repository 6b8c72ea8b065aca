/*
 * Passes create-game UI button events to the injected ICreateGameListener; until injection, the
 * null-conditional calls make each button do nothing.
 */
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop.Views
{
    public class CreateGameViewInput : MonoBehaviour
    {
        private ICreateGameListener createGameListener;

        [Inject]
        public void Inject(ICreateGameListener greateGameListener)
        {
            this.createGameListener = greateGameListener;
        }

        public void OnCreateLobbyButton() => createGameListener?.OnCreateLobbyButton();
        public void OnBackButton() => createGameListener?.OnBackButton();

        public void OnTogglePasswordButton() => createGameListener?.OnTogglePasswordButton();
    }
}
