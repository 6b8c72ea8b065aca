// Stand-in for PlayFab's game-server hosting agent (PlayFabMultiplayerAgentAPI, the GSDK): keeps
// this dedicated server's state and connected players in memory; the server turns Active on the
// frame after ReadyForPlayers; a test asks for a shutdown with RequestShutdown().
using System;
using System.Collections.Generic;
using PlayFab.MultiplayerAgent.Model;
using UnityEngine;

namespace PlayFab.MultiplayerAgent.Model
{
    public class ConnectedPlayer
    {
        public string PlayerId;
        public ConnectedPlayer() { }
        public ConnectedPlayer(string playerId) { PlayerId = playerId; }
    }

    public enum GameState { Initializing, StandingBy, Active, Terminating }

    /// <summary>What the agent knows of this server: its state and the last connected-players list.</summary>
    public class GameServerHeartbeatRequest
    {
        public GameState CurrentGameState;
        public List<ConnectedPlayer> CurrentPlayers = new List<ConnectedPlayer>();
    }

    public class GamePort
    {
        public string Name;
        public int ServerListeningPort;
        public int ClientConnectionPort;
    }

    public class GameServerConnectionInfo
    {
        public string PublicIpV4Address;
        public List<GamePort> GamePortsConfiguration;
    }
}

namespace PlayFab
{
    public static class PlayFabMultiplayerAgentAPI
    {
        public static Action OnServerActiveCallback;
        public static Action OnShutDownCallback;

        /// <summary>Null until Start(); CurrentPlayers is the list last given to UpdateConnectedPlayers.</summary>
        public static GameServerHeartbeatRequest CurrentState { get; private set; }

        internal static void Reset()
        {
            OnServerActiveCallback = null;
            OnShutDownCallback = null;
            CurrentState = null;
        }

        public static void Start()
        {
            if (CurrentState != null) return;
            CurrentState = new GameServerHeartbeatRequest { CurrentGameState = GameState.Initializing };
        }

        /// <summary>StandingBy now, Active (OnServerActiveCallback) on the next frame.</summary>
        public static void ReadyForPlayers()
        {
            if (!Started("ReadyForPlayers") || CurrentState.CurrentGameState != GameState.Initializing) return;
            GameServerHeartbeatRequest state = CurrentState;
            state.CurrentGameState = GameState.StandingBy;
            EngineLoop.Post(() =>
            {
                if (CurrentState != state || state.CurrentGameState != GameState.StandingBy) return;
                state.CurrentGameState = GameState.Active;
                OnServerActiveCallback?.Invoke();
            });
        }

        public static GameServerConnectionInfo GetGameServerConnectionInfo()
        {
            if (!Started("GetGameServerConnectionInfo")) return null;
            return new GameServerConnectionInfo
            {
                PublicIpV4Address = PlayFabSettings.StandInServerAddress,
                GamePortsConfiguration = new List<GamePort>
                {
                    new GamePort
                    {
                        Name = PlayFabSettings.StandInServerPortName,
                        ServerListeningPort = PlayFabSettings.StandInServerPort,
                        ClientConnectionPort = PlayFabSettings.StandInServerPort
                    }
                }
            };
        }

        /// <summary>Replaces the agent's list with a copy of the given one.</summary>
        public static void UpdateConnectedPlayers(IList<ConnectedPlayer> currentlyConnectedPlayers)
        {
            if (!Started("UpdateConnectedPlayers")) return;
            CurrentState.CurrentPlayers = new List<ConnectedPlayer>(currentlyConnectedPlayers ?? new List<ConnectedPlayer>());
        }

        /// <summary>Stand-in test hook: the host orders this server down (Terminating, OnShutDownCallback next frame).</summary>
        public static void RequestShutdown()
        {
            if (!Started("RequestShutdown")) return;
            CurrentState.CurrentGameState = GameState.Terminating;
            EngineLoop.Post(() => OnShutDownCallback?.Invoke());
        }

        private static bool Started(string call)
        {
            if (CurrentState != null) return true;
            Debug.LogError($"[PlayFabMultiplayerAgentAPI] {call}: the agent was not started (call Start first)");
            return false;
        }
    }
}
