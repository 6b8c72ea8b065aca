/*
 * Server facade with the same four members, including the connected players list update.
 */
using PlayFab.MultiplayerAgent.Model;
using System.Collections.Generic;

namespace Evlemex.OpenCoop.PlayFab
{
    public interface IPlayFabServerSystemFacade
    {
        void StartServer();

        void ConfigureServer();

        void ShutdownServer();

        void UpdateConnectedPlayers(List<ConnectedPlayer> connectedPlayers);
    }
}
