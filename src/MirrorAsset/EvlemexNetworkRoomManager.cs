/*
 * Specializes the additive network manager for the lobby. It holds a discovery component and a
 * local-player reference, and turns Mirror room callbacks into facade signals for connects,
 * disconnects, player counts and readiness. Room players join through Register, which adds them to
 * roomSlots, injects them, broadcasts the new count and records the owned one as LocalPlayer. The
 * context-menu buttons start and stop the server, host or client. StartServerButton also
 * advertises through discovery and switches to the gameplay scene.
 */
using System;
using kcp2k;
using Mirror;
using Mirror.Discovery;
using PlayFab;
using PlayFab.MultiplayerAgent.Model;
using Evlemex.OpenCoop.PlayFab;
using Evlemex.OpenCoop.Signal;
using Evlemex.Signal;
using Evlemex.States;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Evlemex.OpenCoop.MirrorAsset
{
    public class EvlemexNetworkRoomManager : EvlemexNetworkManager
    {
        private EvlemexNetworkRoomPlayer localPlayer;

        [Header("EvlemexNetworkRoomManager")] 
        [SerializeField]
        private EvlemexNetworkDiscovery evlemexNetworkDiscovery;
        
        [HideInInspector] public string RoomSceneBackup;
        public EvlemexNetworkRoomPlayer LocalPlayer
        {
            get => localPlayer;
            private set => localPlayer = value;
        }

        public EvlemexNetworkDiscovery EvlemexNetworkDiscovery => evlemexNetworkDiscovery;
        public KcpTransport Transport => (KcpTransport)transport;

        public EvlemexNetworkAuthenticator EvlemexNetworkAuthenticator =>
            (EvlemexNetworkAuthenticator)authenticator;

        public override void Awake()
        {
            base.Awake();
            // Records the value of RoomScene as configured when the object wakes.
            RoomSceneBackup = RoomScene;
        }

        public void Register(EvlemexNetworkRoomPlayer player)
        {
            // The count is taken after the add. For example, with two players already registered,
            // the third raises LobbyPlayersValueChangedSignal with 3.
            roomSlots.Add(player);
            player.Inject(signalSystemFacade, playFabLobbySystemSettings);
            signalSystemFacade.FireSignal(new LobbyPlayersValueChangedSignal(roomSlots.Count));

            Debug.LogWarning("[EvlemexNetworkRoomManager] Register");
            // Only an owned player becomes LocalPlayer; any other player leaves it unchanged.
            AssignLocalPlayer(player);
        }

        public override void OnRoomStartServer()
        {
            Debug.Log("[EvlemexNetworkRoomManager] OnRoomStartServer");
        }

        public override void OnRoomStopServer()
        {
            Debug.Log("[EvlemexNetworkRoomManager] OnRoomStopServer");
        }

        public override void OnRoomStartHost()
        {
            Debug.Log("[EvlemexNetworkRoomManager] OnRoomStartHost");
        }

        public override void OnRoomStopHost()
        {
            Debug.Log("[EvlemexNetworkRoomManager] OnRoomStopHost");
        }

        public override void OnRoomServerConnect(NetworkConnectionToClient conn)
        {
            Debug.LogError($"[EvlemexNetworkRoomManager] OnRoomServerConnect: {conn.address}");
            signalSystemFacade.FireSignal(new ClientConnectedToEvlemexNetworkRoomManagerSignal(conn));
            // The count sent here is roomSlots.Count at connect time, before a room player exists
            // for this connection.
            signalSystemFacade.FireSignal(new LobbyPlayersValueChangedSignal(roomSlots.Count));

            // The PlayFab player entry is keyed by the Mirror connection id as a string, so
            // connection 3 becomes "3". The disconnect signal below uses the same key.
            ConnectedPlayer player = new ConnectedPlayer($"{conn.connectionId}");
            signalSystemFacade.FireSignal(new PlayFabServer_PlayerConnectedSignal(player));
        }

        public override void OnRoomServerDisconnect(NetworkConnectionToClient conn)
        {
            Debug.LogError("[EvlemexNetworkRoomManager] OnRoomServerDisconnect");
            // Carries the authenticator's current AuthResponse along with the connection.
            signalSystemFacade.FireSignal(new ClientDisconnectedFromEvlemexNetworkRoomManagerSignal(conn, evlemexNetworkAuthenticator.AuthResponse));
            signalSystemFacade.FireSignal(new LobbyPlayersValueChangedSignal(roomSlots.Count));

            ConnectedPlayer player = new ConnectedPlayer($"{conn.connectionId}");
            signalSystemFacade.FireSignal(new PlayFabServer_PlayerDisconnectedSignal(player));
        }

        public override void OnRoomServerSceneChanged(string sceneName) { }

        public override GameObject OnRoomServerCreateRoomPlayer(NetworkConnectionToClient conn)
        {
            return base.OnRoomServerCreateRoomPlayer(conn);
        }

        public override GameObject OnRoomServerCreateGamePlayer(NetworkConnectionToClient conn,
            GameObject roomPlayer)
        {
            return base.OnRoomServerCreateGamePlayer(conn, roomPlayer);
        }

        public override void OnRoomServerAddPlayer(NetworkConnectionToClient conn)
        {
            Debug.Log($"[EvlemexNetworkRoomManager] OnRoomServerAddPlayer: {conn.address}");
            base.OnRoomServerAddPlayer(conn);
        }

        public override bool OnRoomServerSceneLoadedForPlayer(NetworkConnectionToClient conn,
            GameObject roomPlayer, GameObject gamePlayer)
        {
            // Returning false makes the base room manager skip replacing the room player with the
            // game player after the scene loads.
            return false;
        }

        public override void OnRoomServerPlayersReady()
        {
            Debug.Log("[EvlemexNetworkRoomManager] OnRoomServerPlayersReady");
            // Readiness is reported as a single bool signal: true here, and false from
            // OnRoomServerPlayersNotReady.
            signalSystemFacade.FireSignal(new AllPlayersReadySignal(true));
        }

        public override void OnRoomServerPlayersNotReady()
        {
            signalSystemFacade.FireSignal(new AllPlayersReadySignal(false));
        }

        public override void OnStartServer() { }

        public override void OnRoomClientEnter()
        {
            Debug.LogError("[EvlemexNetworkRoomManager] OnRoomClientEnter");
        }
        
        public override void OnRoomClientExit()
        {
            // Leaving the room hands player control back through SetPlayerControlSignal.
            signalSystemFacade.FireSignal(new SetPlayerControlSignal(true));
            Debug.LogError("[EvlemexNetworkRoomManager] OnRoomClientExit");
        }

        public override void OnRoomClientConnect()
        {
            // The client side reuses the server's connect and disconnect signal types, passing its
            // own connection to the server.
            signalSystemFacade.FireSignal(new ClientConnectedToEvlemexNetworkRoomManagerSignal(NetworkClient.connection));
        }

        public override void OnRoomClientDisconnect()
        {
            signalSystemFacade.FireSignal(new ClientDisconnectedFromEvlemexNetworkRoomManagerSignal(NetworkClient.connection, evlemexNetworkAuthenticator.AuthResponse));
        }

        public override void OnRoomStartClient()
        {
            Debug.Log("[EvlemexNetworkRoomManager] OnRoomClientEnter");
        }

        public override void OnRoomStopClient()
        {
            Debug.LogError("[EvlemexNetworkRoomManager] OnRoomStopClient");
        }

        public override void OnRoomClientSceneChanged()
        {
        }
        
        #region Start & Stop Callbacks

        [ContextMenu("StartServerButton")]
        public void StartServerButton()
        {
            // The order matters: the server starts first, then advertising begins, then the scene
            // change sets loadingSceneAsync, which the next line subscribes to.
            StartServer();
            evlemexNetworkDiscovery.AdvertiseServer();
            ServerChangeScene(GameplayScene);
            // Spawns the first entry of spawnPrefabs with no owner, so that list must not be
            // empty. It waits for the gameplay scene, whose load would destroy it otherwise.
            loadingSceneAsync.completed += operation => SpawnBall();
        }
        
        [ContextMenu("SpawnBall")]
        public void SpawnBall()
        {
            // Spawned at the origin with a null owner connection, so no client owns it.
            NetworkServer.Spawn(Instantiate(spawnPrefabs[0],
                new Vector3(0f, 0f, 0f),
                Quaternion.identity), null);
        }

        [ContextMenu("ServerChangeScene")]
        public void ServerChangeScene()
        {
            // Switches to onlineScene through the additive path, which also completes the current
            // state.
            ServerChangeScene(onlineScene);
        }
        
        [ContextMenu("StopHostButton")]
        public void StopHostButton()
        {
            StopHost();
        }
        
        [ContextMenu("StopClientButton")]
        public void StopClientButton()
        {
            StopClient();
        }

        #endregion
        
        private void AssignLocalPlayer(EvlemexNetworkRoomPlayer player)
        {
            // isOwned is false for players that belong to other connections, so LocalPlayer is set
            // only for the player this process owns.
            if (player.isOwned)
            {
                localPlayer = player;
            }
        }
    }
}
