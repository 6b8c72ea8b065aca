/*
 * Signal carrying the PlayFab agent's ConnectedPlayer record for a player who connected, fixed at
 * construction.
 */
using Evlemex.Signal;
using PlayFab.MultiplayerAgent.Model;

namespace Evlemex.OpenCoop.Signal
{
    public class PlayFabServer_PlayerConnectedSignal : ICustomSignal
    {
        public ConnectedPlayer ConnectedPlayer { get; }

        public PlayFabServer_PlayerConnectedSignal(ConnectedPlayer connectedPlayer)
        {
            this.ConnectedPlayer = connectedPlayer;
        }
    }
}
