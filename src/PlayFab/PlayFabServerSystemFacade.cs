/*
 * Delegates the server's configure, start and shutdown calls and connected-player updates to the
 * injected IPlayFabServerSystem. UpdateConnectedPlayers passes the caller's list object itself,
 * not a copy.
 */
using PlayFab.MultiplayerAgent.Model;
using System.Collections.Generic;

namespace Evlemex.OpenCoop.PlayFab
{
    public class PlayFabServerSystemFacade : IPlayFabServerSystemFacade
    {
        private readonly IPlayFabServerSystem playFabServerSystem;

        public PlayFabServerSystemFacade(IPlayFabServerSystem playFabServerSystem)
        {
            this.playFabServerSystem = playFabServerSystem;
        }

        public void ConfigureServer()
        {
            playFabServerSystem.ConfigureServer();
        }

        public void ShutdownServer()
        {
            playFabServerSystem.ShutdownServer();
        }

        public void StartServer()
        {
            playFabServerSystem.StartServer();
        }

        public void UpdateConnectedPlayers(List<ConnectedPlayer> connectedPlayers)
        {
            playFabServerSystem.UpdateConnectedPlayers(connectedPlayers);

        }
    }
}
