using System.Collections.Generic;
using PlayFab;
using PlayFab.MultiplayerAgent.Model;
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.OpenCoop.Signal;
using Evlemex.Signal;
using UnityEngine;

namespace Evlemex.OpenCoop.PlayFab
{
    /// <summary>
    /// The dedicated server's side of the game-server hosting agent. The agent is started first;
    /// once the server is configured and ready for players the agent activates it, and only then
    /// does the room manager's server start listening.
    /// </summary>
    public class PlayFabServerSystem : IPlayFabServerSystem
    {
        private readonly EvlemexNetworkRoomManager evlemexNetworkRoomManager;
        private readonly ISignalSystemFacade signalSystemFacade;

        public PlayFabServerSystem(EvlemexNetworkRoomManager evlemexNetworkRoomManager, ISignalSystemFacade signalSystemFacade)
        {
            this.evlemexNetworkRoomManager = evlemexNetworkRoomManager;
            this.signalSystemFacade = signalSystemFacade;
        }

        public void StartServer()
        {
            // The callbacks are hooked before Start so that an activation or shutdown from the
            // agent is not missed.
            PlayFabMultiplayerAgentAPI.OnShutDownCallback += OnShutdown;
            PlayFabMultiplayerAgentAPI.OnServerActiveCallback += OnServerActive;
            PlayFabMultiplayerAgentAPI.Start();
            Debug.Log("[PlayFabServerSystem] Agent started");
        }

        /// <summary>
        /// The transport listens on the first game port the agent gives.
        /// </summary>
        public void ConfigureServer()
        {
            IList<GamePort> gamePorts = PlayFabMultiplayerAgentAPI.GetGameServerConnectionInfo()?.GamePortsConfiguration;
            // Without a port ReadyForPlayers is never called, so the agent never activates this
            // server and it never listens.
            if (gamePorts == null || gamePorts.Count == 0)
            {
                Debug.LogError("[PlayFabServerSystem] The agent gives no game port");
                return;
            }

            // The port has to be set before ReadyForPlayers, because activation starts the server
            // on whatever port the transport holds then.
            evlemexNetworkRoomManager.Transport.Port = (ushort)gamePorts[0].ServerListeningPort;
            PlayFabMultiplayerAgentAPI.ReadyForPlayers();
            Debug.Log($"[PlayFabServerSystem] Ready for players on port {evlemexNetworkRoomManager.Transport.Port}");
        }

        public void ShutdownServer()
        {
            PlayFabMultiplayerAgentAPI.OnShutDownCallback -= OnShutdown;
            PlayFabMultiplayerAgentAPI.OnServerActiveCallback -= OnServerActive;
            Debug.Log("[PlayFabServerSystem] Shutting down");
            Application.Quit();
        }

        public void UpdateConnectedPlayers(List<ConnectedPlayer> connectedPlayers)
        {
            // The agent takes this as the full list of players, so it should hold everyone
            // connected, not just the changes.
            PlayFabMultiplayerAgentAPI.UpdateConnectedPlayers(connectedPlayers);
        }

        private void OnShutdown()
        {
            Debug.Log("[PlayFabServerSystem] Shutdown requested by the agent");
            // Quitting is left to whoever handles the signal; ShutdownServer unhooks these
            // callbacks and quits.
            signalSystemFacade.FireSignal(new PlayFabServer_ShutdownSignal());
        }

        private void OnServerActive()
        {
            Debug.Log("[PlayFabServerSystem] Server active");
            evlemexNetworkRoomManager.StartServer();
        }
    }
}
