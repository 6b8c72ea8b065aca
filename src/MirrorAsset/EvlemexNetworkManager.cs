/*
 * Extends Mirror's NetworkRoomManager so that a server scene change loads the main scene plus
 * lists of additive scenes and tells clients to do the same. Each accepted scene change also
 * completes the current state in the injected root. ServerChangeScene routes to
 * ServerChangeSceneAdditive, which marks clients not ready, loads the scene, and sends one
 * SceneMessage for the main scene followed by one additive message per extra scene.
 * ClientLoadGameplayScenes runs its own client-side chain: the gameplay scene, then the optional
 * local scene and its extras in order, then the gameplay extras. Inject must run before use, since
 * it also hands the cast KCP transport to the lobby settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using kcp2k;
using Mirror;
using Mirror.Discovery;
using Evlemex.OpenCoop;
using Evlemex.OpenCoop.PlayFab;
using Evlemex.OpenCoop.Signal;
using Evlemex.Signal;
using Evlemex.States;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Evlemex.OpenCoop.MirrorAsset
{
    public class EvlemexNetworkManager : NetworkRoomManager
    {
        /// <summary>
        /// Set by Inject. The overrides that fire signals, complete states or touch the lobby
        /// settings read these without null checks.
        /// </summary>
        protected IRoot root;
        protected ISignalSystemFacade signalSystemFacade;
        protected IPlayFabLobbySystemSettings playFabLobbySystemSettings;
        protected EvlemexNetworkAuthenticator evlemexNetworkAuthenticator;
        
        [Header("Additive scenes")]
        [SerializeField] private bool loadAdditionalScenesOnServer;
        [Scene] 
        [SerializeField][Tooltip("Additional gameplay scene that should be loaded before others. If there is no such important scene, just add her to gameplayAdditionalScenes list")]
        private string localGameplayScene;
        [Scene] 
        [SerializeField] private List<string> offlineAdditionalScenes = new List<string>();
        [Scene]
        [SerializeField] private List<string> roomAdditionalScenes = new List<string>();
        [Scene]
        [SerializeField] private List<string> gameplayAdditionalScenes = new List<string>();
        [Scene]
        [SerializeField] private List<string> additionalLocalGameplayScenes;

        public bool LoadAdditonalScenesOnServer => loadAdditionalScenesOnServer;
        public List<string> OfflineAdditionalScenes => offlineAdditionalScenes;
        public List<string> RoomAdditionalScenes => roomAdditionalScenes;
        public List<string> GameplayAdditionalScenes => gameplayAdditionalScenes;

        /// <summary>
        /// Reused scratch list holding the additive scene names to announce; it is cleared at the
        /// start of each announcement.
        /// </summary>
        private List<string> tempScenes = new List<string>();
        /// <summary>
        /// Raised on the client when GameplayScene itself finishes loading, before any of the
        /// additive scenes.
        /// </summary>
        public static event Action onGameSceneFinishedLoadingClient;

        [Inject]
        public void Inject(IRoot root, ISignalSystemFacade signalSystemFacade, 
            EvlemexNetworkAuthenticator evlemexNetworkAuthenticator, IPlayFabLobbySystemSettings playFabLobbySystemSettings)
        {
            this.root = root;
            this.signalSystemFacade = signalSystemFacade;
            this.evlemexNetworkAuthenticator = evlemexNetworkAuthenticator;
            this.playFabLobbySystemSettings = playFabLobbySystemSettings;
            // The manager's transport must be a KcpTransport, or this cast throws during
            // injection.
            playFabLobbySystemSettings.KcpTransport = (KcpTransport) transport;
        }

        public override void OnValidate()
        {
            base.OnValidate();
        }

        public override void Awake()
        {
            base.Awake();
        }

        public override void Start()
        {
            base.Start();
        }

        public override void LateUpdate()
        {
            base.LateUpdate();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void ConfigureHeadlessFrameRate()
        {
            base.ConfigureHeadlessFrameRate();
        }

        public override void OnApplicationQuit()
        {
            base.OnApplicationQuit();
            
            // On quit, the stored address is cleared unless RememberAddress is set, and the port
            // is reset to Keys.ServerSettings.SERVER_PORT in every case.
            playFabLobbySystemSettings.Address = playFabLobbySystemSettings.RememberAddress ? playFabLobbySystemSettings.Address : "";
            playFabLobbySystemSettings.Port = Keys.Keys.ServerSettings.SERVER_PORT;
        }

        public override void ServerChangeScene(string newSceneName)
        {
            Debug.Log($"EvlemexNetworkManager ServerChangeScene {newSceneName}");

            // Replaces the base implementation instead of calling it. ServerChangeSceneAdditive
            // repeats the room-player handling itself.
            ServerChangeSceneAdditive(newSceneName);
        }
        
        public void ClientLoadGameplayScenes()
        {
            Debug.LogError("client load gameplay scenes");

            // The flag stays set through the whole chain below and is cleared only in
            // LoadAdditionalGameplayScenes.
            NetworkClient.isLoadingScene = true;

            root.CompleteCurrentState();

            // A single-mode load replaces all open scenes. The completion callbacks then add the
            // local scene and the extra scenes in sequence.
            SceneManager.LoadSceneAsync(GameplayScene).completed += (x) =>
            {
                onGameSceneFinishedLoadingClient?.Invoke();

                if (!string.IsNullOrWhiteSpace(localGameplayScene))
                {
                    SceneManager.LoadSceneAsync(localGameplayScene, LoadSceneMode.Additive).completed += y =>
                    {
                        StartCoroutine(LoadAdditionalLocalGameplayScenes());
                    };
                }
                else
                {
                    LoadAdditionalGameplayScenes();
                }
            };

            // This reset runs as soon as the load is queued, ahead of the completion callbacks
            // above.
            startPositionIndex = 0;
            startPositions.Clear();
        }

        IEnumerator LoadAdditionalLocalGameplayScenes()
        {
            foreach (var scene in additionalLocalGameplayScenes)
            {
                var task = SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);

                // Waits frame by frame, so each additive scene finishes before the next one begins
                // and the list order is kept.
                while (!task.isDone)
                    yield return null;
            }
            
            LoadAdditionalGameplayScenes();
        }
        
        public void LoadAdditionalGameplayScenes()
        {
            foreach (var scene in gameplayAdditionalScenes)
            {
                SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
            }
            
            NetworkClient.isLoadingScene = false;
        }
        
        public void ServerChangeSceneAdditive(string newSceneName)
        {
            // On a return to the room, each room player still in its slot is made unready and
            // reassigned as its connection's player object, replacing any game player, and
            // allPlayersReady is reset. This runs before the name checks below, so it happens even
            // if the change is then rejected.
            if (newSceneName == RoomScene)
            {
                foreach (NetworkRoomPlayer roomPlayer in roomSlots)
                {
                    if (roomPlayer == null)
                        continue;

                    // find the network identity of this room player
                    NetworkIdentity identity = roomPlayer.GetComponent<NetworkIdentity>();

                    if (NetworkServer.active)
                    {
                        // re-add the room object
                        roomPlayer.GetComponent<NetworkRoomPlayer>().ReadyToBegin = false;
                        NetworkServer.ReplacePlayerForConnection(identity.connectionToClient, roomPlayer.gameObject, false);
                    }
                }

                allPlayersReady = false;
            }

            if (string.IsNullOrWhiteSpace(newSceneName))
            {
                Debug.LogError("ServerChangeScene empty scene name");
                return;
            }

            // A repeat request for the scene that is already loading is ignored. A different scene
            // name is not blocked by this check.
            if (NetworkServer.isLoadingScene && newSceneName == networkSceneName)
            {
                Debug.LogError($"Scene change is already in progress for {newSceneName}");
                return;
            }

            // Let server prepare for scene change
            NetworkServer.SetAllClientsNotReady();
            // networkSceneName is set before the load starts, so a repeated call is caught by the
            // in-progress check above.
            networkSceneName = newSceneName;
            OnServerChangeScene(newSceneName);
            NetworkServer.isLoadingScene = true;
            // Mirror's manager tracks loadingSceneAsync to finish the server scene change; the
            // additive loads below are not tracked through it.
            loadingSceneAsync = SceneManager.LoadSceneAsync(newSceneName);
            
            if(newSceneName == GameplayScene)
            {
                Debug.Log("EvlemexNetworkManager newScene is GameplayScene so gameplayAdditionalScenes will be loaded");
                foreach (var gameplayScene in gameplayAdditionalScenes)
                {
                    NetworkServer.isLoadingScene = true;
                    SceneManager.LoadSceneAsync(gameplayScene, LoadSceneMode.Additive);
                }
            }
            
            // Clients are told only while the server is active. The main scene goes first as a
            // normal change, then each extra goes as a separate LoadAdditive message.
            if (NetworkServer.active)
            {
                // notify all clients about the new scene
                SceneMessage sceneMessage = new SceneMessage
                {
                    sceneName = newSceneName
                };
                NetworkServer.SendToAll(sceneMessage);

                // tempScenes picks the extras to announce: gameplayAdditionalScenes for
                // GameplayScene, roomAdditionalScenes for RoomScene, and none otherwise. For
                // example, with two gameplay extras, clients get three messages: the gameplay
                // scene, then each extra in list order.
                tempScenes.Clear();
                if(newSceneName == GameplayScene)
                {
                    tempScenes.AddRange(gameplayAdditionalScenes);
                }
                else if(newSceneName == RoomScene)
                {
                    tempScenes.AddRange(roomAdditionalScenes);
                }
                else
                {
                    tempScenes.Clear();
                }

                foreach (var additionalScenes in tempScenes)
                {
                    sceneMessage = new SceneMessage
                    {
                        sceneName = additionalScenes,
                        sceneOperation = SceneOperation.LoadAdditive
                    };
                    NetworkServer.SendToAll(sceneMessage);
                }
            }

            startPositionIndex = 0; 
            startPositions.Clear();
        }

        public override void OnServerChangeScene(string newSceneName)
        {
            Debug.Log("EvlemexNetworkManager OnServerChangeScene");
            // Each accepted server scene change completes the current root state; the base hook is
            // not called.
            root.CompleteCurrentState();
        }

        /// <summary>
        /// Left empty without calling the base, so the base's post-load work on the server is
        /// skipped.
        /// </summary>
        public override void OnServerSceneChanged(string sceneName)
        {
            
        }

        public override void OnClientChangeScene(string newSceneName, SceneOperation sceneOperation, bool customHandling)
        {
            Debug.Log("EvlemexNetworkManager OnClientChangeScene");
            // Client scene changes likewise complete the current root state, and the base client
            // hook is skipped.
            root.CompleteCurrentState();
        }
        
        public override void OnClientSceneChanged()
        {
            base.OnClientSceneChanged();
        }
        
        public override void OnServerConnect(NetworkConnectionToClient conn)
        {
            // cannot take reference to NetworkRoomPlayer here, it wont be initialized yet!
            if (numPlayers >= maxConnections)
            {
                conn.Disconnect();
                return;
            }

            OnRoomServerConnect(conn);
        }
        
        public override void OnServerReady(NetworkConnectionToClient conn)
        {
            NetworkServer.SetClientReady(conn);
        }
        
        public override void OnServerAddPlayer(NetworkConnectionToClient conn)
        {
            clientIndex++;
            
            Debug.Log("EvlemexNetworkManager::OnServerAddPlayer");
            // In the room scene, a room player is created directly, taken from
            // OnRoomServerCreateRoomPlayer or else instantiated from the room player prefab at the
            // origin. In any other scene, the work is handed to OnRoomServerAddPlayer.
            if (Mirror.Utils.IsSceneActive(RoomScene))
            {
                if (roomSlots.Count == maxConnections)
                    return;

                allPlayersReady = false;

                GameObject newRoomGameObject = OnRoomServerCreateRoomPlayer(conn);
                if (newRoomGameObject == null)
                    newRoomGameObject = Instantiate(roomPlayerPrefab.gameObject, Vector3.zero, Quaternion.identity);

                NetworkServer.AddPlayerForConnection(conn, newRoomGameObject);
                
                Debug.LogWarning("Added client to RoomScene: " + conn);                
            }
            else
            {
                OnRoomServerAddPlayer(conn);
                Debug.LogWarning("Added client to GameScene: " + conn);
            }
            
            // Room and game players are both expected to carry EvlemexNetworkRoomPlayer, since
            // this runs on whichever object was just added.
            conn.identity.GetComponent<EvlemexNetworkRoomPlayer>().Inject(signalSystemFacade, playFabLobbySystemSettings);
            Debug.LogWarning("EvlemexNetworkManager::Successfully added new client: " + conn.connectionId + conn.address);
        }

        public override void OnServerDisconnect(NetworkConnectionToClient conn)
        {
            base.OnServerDisconnect(conn);
        }
        
        public override void OnClientConnect()
        {
            base.OnClientConnect();
        }

        public override void OnClientDisconnect()
        {
            base.OnClientDisconnect();
        }

        public override void OnClientNotReady()
        {
        }

        public override void OnStartHost()
        {
            base.OnStartHost();
        }

        public override void OnStartServer()
        {
        }

        public override void OnStartClient()
        {
        }

        public override void OnStopHost()
        {
        }

        public override void OnStopServer()
        {
        }

        public override void OnStopClient()
        {
            // Every client stop fires this disconnect signal, whatever scene the client was in.
            signalSystemFacade.FireSignal(new DisconnectedFromPreGameSignal());
        }
    }
}
