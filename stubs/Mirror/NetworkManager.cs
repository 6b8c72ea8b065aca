// Stand-in for Mirror's NetworkManager (with NetworkAuthenticator, NetworkTime and Utils): starts and
// stops server, host and client; every connection authenticates (the host's own too); the server's
// scene changes reach clients as SceneMessages; a frame after a network scene load is done (its
// objects have started), the server spawns the scene's objects and the client readies and asks for
// its player. The scene bookkeeping runs in LateUpdate.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Mirror;

public enum NetworkManagerMode { Offline, ServerOnly, ClientOnly, Host }

public class NetworkManager : MonoBehaviour
{
    public static NetworkManager singleton { get; private set; }
    public static string networkSceneName = "";
    /// <summary>The network scene load under way (also one src starts itself).</summary>
    public static AsyncOperation loadingSceneAsync;
    public static List<Transform> startPositions = new List<Transform>();
    public static int startPositionIndex;

    public bool dontDestroyOnLoad = true;
    [Scene] public string offlineScene = "";
    [Scene] public string onlineScene = "";
    public Transport transport;
    public string networkAddress = "localhost";
    public int maxConnections = 100;
    public NetworkAuthenticator authenticator;
    public GameObject playerPrefab;
    public bool autoCreatePlayer = true;
    public List<GameObject> spawnPrefabs = new List<GameObject>();

    private bool hostScenePending, clientScenePending;
    private AsyncOperation watchedLoad;
    private int watchedDoneFrame;

    public NetworkManagerMode mode { get; private set; }
    public bool isNetworkActive => NetworkServer.active || NetworkClient.active;
    public int numPlayers => NetworkServer.connections.Values.Count(c => c.identity != null);

    internal static void ResetStatics()
    {
        singleton = null; networkSceneName = ""; loadingSceneAsync = null; startPositions.Clear(); startPositionIndex = 0;
    }

    /// <summary>
    /// Does nothing in this stub, unlike Mirror's, which among other things picks up a Transport on
    /// this object and checks the player prefab.
    /// </summary>
    public virtual void OnValidate() { }
    public virtual void Awake()
    {
        if (singleton != null && singleton != this) { Destroy(gameObject); return; }
        singleton = this;
        if (dontDestroyOnLoad) DontDestroyOnLoad(gameObject);
        if (transport == null) transport = GetComponent<Transport>();
    }

    public virtual void Start() { }
    public virtual void LateUpdate() => UpdateScene();
    public virtual void OnDestroy() { if (singleton == this) singleton = null; }
    /// <summary>Nothing to set: the stand-in's frames run on the host's fixed clock.</summary>
    public virtual void ConfigureHeadlessFrameRate() { }

    public virtual void OnApplicationQuit()
    {
        if (mode == NetworkManagerMode.Host) StopHost();
        else if (mode == NetworkManagerMode.ServerOnly) StopServer();
        else StopClient();
    }

    public void StartServer()
    {
        if (NetworkServer.active) { Debug.LogWarning("StartServer: running already."); return; }
        mode = NetworkManagerMode.ServerOnly;
        SetupServer();
        EnterOnlineScene();
    }

    /// <summary>Server, then the host's own client: it authenticates, and once accepted the server moves to onlineScene.</summary>
    public void StartHost()
    {
        if (isNetworkActive) { Debug.LogWarning("StartHost: running already."); return; }
        mode = NetworkManagerMode.Host;
        SetupServer();
        SetupClient();
        OnStartHost();
        OnStartClient();
        hostScenePending = true;
        NetworkClient.ConnectHost();
    }

    public void StartClient()
    {
        if (NetworkClient.active) { Debug.LogWarning("StartClient: running already."); return; }
        mode = NetworkManagerMode.ClientOnly;
        SetupClient();
        OnStartClient();
        NetworkClient.Connect(networkAddress);
    }

    private void SetupServer()
    {
        Transport.active = transport;
        NetworkServer.OnConnectedEvent = conn => { if (authenticator != null) authenticator.OnServerAuthenticate(conn); else OnServerAuthenticated(conn); };
        NetworkServer.OnDisconnectedEvent = OnServerDisconnect;
        NetworkServer.Listen(maxConnections);
        NetworkServer.ReplaceHandler<ReadyMessage>((conn, msg) => OnServerReady(conn));
        NetworkServer.ReplaceHandler<AddPlayerMessage>((conn, msg) =>
        {
            if (conn.identity != null) Debug.LogError($"{conn} asked for a player but has one.");
            else OnServerAddPlayer(conn);
        });
        if (authenticator != null)
        {
            authenticator.OnServerAuthenticated = OnServerAuthenticated;
            authenticator.OnStartServer();
        }
        OnStartServer();
    }

    private void SetupClient()
    {
        Transport.active = transport;
        NetworkClient.OnConnectedEvent = () => { if (authenticator != null) authenticator.OnClientAuthenticate(); else OnClientAuthenticated(); };
        NetworkClient.OnDisconnectedEvent = OnClientDisconnect;
        NetworkClient.ReplaceHandler<SceneMessage>(OnClientSceneMessage);
        NetworkClient.ReplaceHandler<NotReadyMessage>(msg =>
        {
            NetworkClient.ready = NetworkClient.connection.isReady = false;
            OnClientNotReady();
        });
        if (authenticator != null)
        {
            authenticator.OnClientAuthenticated = OnClientAuthenticated;
            authenticator.OnStartClient();
        }
        RegisterClientPrefabs();
    }

    internal virtual void RegisterClientPrefabs()
    {
        foreach (GameObject prefab in spawnPrefabs.Append(playerPrefab))
            if (prefab != null) NetworkClient.RegisterPrefab(prefab);
    }

    private void OnServerAuthenticated(NetworkConnectionToClient conn)
    {
        conn.isAuthenticated = true;
        if (!string.IsNullOrWhiteSpace(networkSceneName) && conn != NetworkServer.localConnection)
            conn.Send(new SceneMessage { sceneName = networkSceneName });
        OnServerConnect(conn);
    }

    private void OnClientAuthenticated()
    {
        if (NetworkClient.connection == null) return;
        NetworkClient.connection.isAuthenticated = true;
        OnClientConnect();
        if (mode != NetworkManagerMode.Host || !hostScenePending) return;
        hostScenePending = false;
        EnterOnlineScene();
    }

    private void EnterOnlineScene()
    {
        if (!string.IsNullOrWhiteSpace(onlineScene) && !Utils.IsSceneActive(onlineScene)) ServerChangeScene(onlineScene);
        else NetworkServer.SpawnObjects();
    }

    public void StopHost()
    {
        OnStopHost();
        StopClient();
        StopServer();
    }

    public void StopServer()
    {
        if (!NetworkServer.active) return;
        if (authenticator != null) authenticator.OnStopServer();
        OnStopServer();
        NetworkServer.Shutdown();
        NetworkServer.OnConnectedEvent = NetworkServer.OnDisconnectedEvent = null;
        networkSceneName = "";
        mode = NetworkClient.active ? NetworkManagerMode.ClientOnly : NetworkManagerMode.Offline;
        AfterStop();
    }

    /// <summary>OnStopClient, then the client side of every object stops (the host's player leaves the server).</summary>
    public void StopClient()
    {
        if (mode != NetworkManagerMode.ClientOnly && mode != NetworkManagerMode.Host) return;
        if (authenticator != null) authenticator.OnStopClient();
        OnStopClient();
        NetworkClient.Disconnect();
        NetworkClient.Shutdown();
        NetworkClient.OnConnectedEvent = NetworkClient.OnDisconnectedEvent = null;
        hostScenePending = clientScenePending = false;
        mode = NetworkServer.active ? NetworkManagerMode.ServerOnly : NetworkManagerMode.Offline;
        AfterStop();
    }

    // Once nothing runs: the offline scene, unless a scene load is under way.
    private void AfterStop()
    {
        if (mode != NetworkManagerMode.Offline) return;
        OnNetworkStopped();
        bool loading = loadingSceneAsync != null && !loadingSceneAsync.isDone;
        if (!string.IsNullOrWhiteSpace(offlineScene) && !Utils.IsSceneActive(offlineScene) && !loading)
            loadingSceneAsync = SceneManager.LoadSceneAsync(offlineScene);
    }

    internal virtual void OnNetworkStopped() { }

    public virtual void ServerChangeScene(string newSceneName)
    {
        if (string.IsNullOrWhiteSpace(newSceneName)) { Debug.LogError("ServerChangeScene: empty scene name."); return; }
        if (NetworkServer.isLoadingScene && newSceneName == networkSceneName) { Debug.LogError($"ServerChangeScene: {newSceneName} is loading already."); return; }
        NetworkServer.SetAllClientsNotReady();
        networkSceneName = newSceneName;
        OnServerChangeScene(newSceneName);
        NetworkServer.isLoadingScene = true;
        loadingSceneAsync = SceneManager.LoadSceneAsync(newSceneName);
        if (NetworkServer.active) NetworkServer.SendToAll(new SceneMessage { sceneName = newSceneName });
        startPositionIndex = 0;
        startPositions.Clear();
    }

    private void OnClientSceneMessage(SceneMessage msg)
    {
        if (mode == NetworkManagerMode.Host && msg.sceneOperation != SceneOperation.Normal) return; // the server loads it for both
        if (msg.sceneOperation == SceneOperation.LoadAdditive) SceneManager.LoadSceneAsync(msg.sceneName, LoadSceneMode.Additive);
        // An additive unload is only logged here, unlike Mirror, which unloads that scene.
        if (msg.sceneOperation == SceneOperation.UnloadAdditive) Debug.LogWarning($"SceneMessage: unloading {msg.sceneName} is not supported here.");
        if (msg.sceneOperation != SceneOperation.Normal) return;
        OnClientChangeScene(msg.sceneName, msg.sceneOperation, msg.customHandling);
        NetworkClient.isLoadingScene = clientScenePending = true;
        if (mode == NetworkManagerMode.Host)
        {
            if (loadingSceneAsync == null) EngineLoop.Post(FinishClientScene); // the server's load is over already
        }
        else if (!msg.customHandling)
        {
            networkSceneName = msg.sceneName;
            loadingSceneAsync = SceneManager.LoadSceneAsync(msg.sceneName);
        }
    }

    // A load is finished one frame after it is done, so the new scene's objects (and its context) have started.
    private void UpdateScene()
    {
        if (loadingSceneAsync == null || !loadingSceneAsync.isDone) return;
        if (watchedLoad != loadingSceneAsync) { watchedLoad = loadingSceneAsync; watchedDoneFrame = EngineLoop.FrameCount; return; }
        if (EngineLoop.FrameCount <= watchedDoneFrame) return;
        loadingSceneAsync = watchedLoad = null;
        if (NetworkServer.active && NetworkServer.isLoadingScene)
        {
            NetworkServer.isLoadingScene = false;
            NetworkServer.SpawnObjects();
            OnServerSceneChanged(networkSceneName);
        }
        FinishClientScene();
    }

    private void FinishClientScene()
    {
        if (!clientScenePending) return;
        NetworkClient.isLoadingScene = clientScenePending = false;
        if (NetworkClient.isConnected) OnClientSceneChanged();
    }

    public virtual void OnStartServer() { }
    public virtual void OnStopServer() { }
    public virtual void OnStartHost() { }
    public virtual void OnStopHost() { }
    public virtual void OnServerConnect(NetworkConnectionToClient conn) { }
    public virtual void OnServerDisconnect(NetworkConnectionToClient conn) => NetworkServer.DestroyPlayerForConnection(conn);
    public virtual void OnServerReady(NetworkConnectionToClient conn) => NetworkServer.SetClientReady(conn);

    public virtual void OnServerAddPlayer(NetworkConnectionToClient conn)
    {
        if (playerPrefab == null) { Debug.LogError("OnServerAddPlayer: the NetworkManager has no playerPrefab."); return; }
        // The player appears at the prefab's own position, unlike Mirror, which places it at a
        // start position from startPositions when any are registered.
        GameObject player = Instantiate(playerPrefab);
        player.name = $"{playerPrefab.name} [connId={conn.connectionId}]";
        NetworkServer.AddPlayerForConnection(conn, player);
    }

    public virtual void OnServerChangeScene(string newSceneName) { }
    public virtual void OnServerSceneChanged(string sceneName) { }
    public virtual void OnStartClient() { }
    public virtual void OnStopClient() { }

    /// <summary>Readies and asks for a player now, unless the online scene is still to come (its SceneMessage will).</summary>
    public virtual void OnClientConnect()
    {
        if (string.IsNullOrWhiteSpace(onlineScene) || Utils.IsSceneActive(onlineScene)) ReadyAndAddPlayer();
    }

    public virtual void OnClientDisconnect() => StopClient();
    public virtual void OnClientNotReady() { }
    public virtual void OnClientChangeScene(string newSceneName, SceneOperation sceneOperation, bool customHandling) { }

    public virtual void OnClientSceneChanged() => ReadyAndAddPlayer();

    private void ReadyAndAddPlayer()
    {
        if (NetworkClient.connection?.isAuthenticated != true) return;
        if (!NetworkClient.ready) NetworkClient.Ready();
        if (autoCreatePlayer && NetworkClient.localPlayer == null) NetworkClient.AddPlayer();
    }
}

public abstract class NetworkAuthenticator : MonoBehaviour
{
    // Set by the NetworkManager: where ServerAccept and ClientAccept report.
    internal Action<NetworkConnectionToClient> OnServerAuthenticated;
    internal Action OnClientAuthenticated;

    public virtual void OnStartServer() { }
    public virtual void OnStopServer() { }
    public virtual void OnServerAuthenticate(NetworkConnectionToClient conn) { }
    public virtual void OnStartClient() { }
    public virtual void OnStopClient() { }
    public virtual void OnClientAuthenticate() { }

    protected void ServerAccept(NetworkConnectionToClient conn) => OnServerAuthenticated?.Invoke(conn);
    protected void ServerReject(NetworkConnectionToClient conn) => conn.Disconnect();
    protected void ClientAccept() => OnClientAuthenticated?.Invoke();

    protected void ClientReject()
    {
        if (NetworkClient.connection == null) return;
        NetworkClient.connection.isAuthenticated = false;
        NetworkClient.connection.Disconnect();
    }
}

/// <summary>
/// NetworkTime.time reads Unity's Time.time on both sides in this stub, unlike Mirror, where a
/// client's time follows an estimate of the server's clock.
/// </summary>
public static class NetworkTime
{
    /// <summary>Seconds on the engine's simulated clock (server and client share it in one process).</summary>
    public static double time => Time.time;
}

public static class Utils
{
    /// <summary>
    /// Matches only the active scene's name, unlike Mirror, which also accepts the scene's path, so
    /// a path given as a scene name is never found active here.
    /// </summary>
    public static bool IsSceneActive(string scene) => SceneManager.GetActiveScene().name == scene;
}
