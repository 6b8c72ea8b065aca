/*
 * Server contract: start, configure and shut down, and pass in connected players from the
 * multiplayer agent model.
 */
using PlayFab.MultiplayerAgent.Model;
using System.Collections.Generic;

namespace Evlemex.OpenCoop.PlayFab
{
    public interface IPlayFabServerSystem
    {
        void StartServer();

        void ConfigureServer();

        void ShutdownServer();

        void UpdateConnectedPlayers(List<ConnectedPlayer> connectedPlayers); 
    }
}
