/*
 * Signal with no data that marks disconnection from a lobby.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class PlayFabLobby_LobbyDisconnectedSignal : ICustomSignal
    {
        
    }
}
