/*
 * Signal carrying the PlayFab agent's ConnectedPlayer record for a player who disconnected, fixed
 * at construction.
 */
using Evlemex.Signal;
using PlayFab.MultiplayerAgent.Model;

namespace Evlemex.OpenCoop.Signal
{
    public class PlayFabServer_PlayerDisconnectedSignal : ICustomSignal
    {
        public ConnectedPlayer ConnectedPlayer { get; }

        public PlayFabServer_PlayerDisconnectedSignal(ConnectedPlayer connectedPlayer)
        {
            this.ConnectedPlayer = connectedPlayer;
        }
    }
}
