/*
 * Receives the lobby screen's ILobbyListener through Zenject injection and stores it.
 */
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop
{
    public class LobbyViewInput : MonoBehaviour
    {
        private ILobbyListener lobbyListener;

        [Inject]
        public void Inject(ILobbyListener lobbyListener)
        {
            this.lobbyListener = lobbyListener;
        }
    }
}
