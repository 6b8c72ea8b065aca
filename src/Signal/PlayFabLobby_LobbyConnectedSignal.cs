/*
 * Signal carrying the id of the connected lobby, set once at construction.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class PlayFabLobby_LobbyConnectedSignal : ICustomSignal
    {
        public string LobbyId { get; private set; }

        public PlayFabLobby_LobbyConnectedSignal(string lobbyId)
        {
            this.LobbyId = lobbyId;
        }
    }
}
