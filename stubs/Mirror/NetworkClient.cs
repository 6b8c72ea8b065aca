// Stand-in for Mirror's NetworkClient: the client's connection (the host's in-process pair, or the
// transport's toward a remote server), handlers, readiness, the player request, and the client side of
// spawned objects (SpawnMessage, ChangeOwnerMessage, ObjectDestroyMessage).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mirror;

public static class NetworkClient
{
    private enum State { Disconnected, Connecting, Connected }

    private static State state;
    private static readonly MessageHandlers handlers = new MessageHandlers("NetworkClient");

    public static NetworkConnectionToServer connection { get; private set; }
    public static bool active => state != State.Disconnected;
    public static bool isConnected => state == State.Connected;
    public static bool isHostClient => connection is LocalConnectionToServer;
    public static bool ready { get; internal set; }
    public static bool isLoadingScene;
    public static NetworkIdentity localPlayer { get; private set; }
    public static readonly Dictionary<uint, NetworkIdentity> spawned = new Dictionary<uint, NetworkIdentity>();
    public static readonly Dictionary<uint, GameObject> prefabs = new Dictionary<uint, GameObject>();

    // Set by the NetworkManager: the connection is up (not yet authenticated) / dropped.
    internal static Action OnConnectedEvent, OnDisconnectedEvent;

    internal static void ResetStatics()
    {
        state = State.Disconnected; connection = null; ready = isLoadingScene = false; localPlayer = null;
        handlers.Clear(); spawned.Clear(); prefabs.Clear(); OnConnectedEvent = OnDisconnectedEvent = null;
    }

    public static void RegisterHandler<T>(Action<T> handler, bool requireAuthentication = true) where T : NetworkMessage =>
        handlers.Set<T>((c, m) => handler(m), requireAuthentication, true);

    public static void ReplaceHandler<T>(Action<T> handler, bool requireAuthentication = true) where T : NetworkMessage =>
        handlers.Set<T>((c, m) => handler(m), requireAuthentication, false);

    public static bool UnregisterHandler<T>() where T : NetworkMessage => handlers.Remove<T>();

    internal static void HandleData(byte[] bytes) { if (connection != null) handlers.Handle(connection, bytes); }

    public static void Send<T>(T message, int channelId = Channels.Reliable) where T : NetworkMessage
    {
        if (!isConnected) Debug.LogError($"NetworkClient.Send {typeof(T).Name}: not connected.");
        else connection.Send(message, channelId);
    }

    public static void Connect(string address)
    {
        Transport transport = Transport.active ?? throw new InvalidOperationException("NetworkClient.Connect: no Transport is active.");
        transport.OnClientConnected = OnTransportConnected;
        transport.OnClientDataReceived = (data, channel) => { if (!isHostClient) HandleData(data.ToArray()); };
        transport.OnClientDisconnected = OnTransportDisconnected;
        Begin(new NetworkConnectionToServer(address));
        transport.ClientConnect(address);
    }

    /// <summary>The host's client: an in-process connection pair with the server (no transport).</summary>
    public static void ConnectHost()
    {
        var toServer = new LocalConnectionToServer();
        var toClient = new LocalConnectionToClient { peer = toServer };
        toServer.peer = toClient;
        Begin(toServer);
        NetworkServer.AddConnection(toClient);
        OnTransportConnected();
    }

    private static void Begin(NetworkConnectionToServer conn)
    {
        connection = conn;
        state = State.Connecting;
        handlers.Set<SpawnMessage>((c, msg) => OnSpawn(msg), true, false);
        handlers.Set<ChangeOwnerMessage>((c, msg) =>
        {
            if (spawned.TryGetValue(msg.netId, out NetworkIdentity identity) && identity != null) Apply(identity, msg.isOwner, msg.isLocalPlayer);
        }, true, false);
        handlers.Set<ObjectDestroyMessage>((c, msg) =>
        {
            if (isHostClient || !spawned.TryGetValue(msg.netId, out NetworkIdentity identity) || identity == null) return;
            StopClientSide(identity);
            // A scene object (sceneId not 0) is only stopped and stays active in this stub, unlike
            // Mirror, which deactivates it and keeps it for a later spawn.
            if (identity.sceneId == 0) UnityEngine.Object.Destroy(identity.gameObject);
        }, true, false);
    }

    private static void OnTransportConnected()
    {
        if (connection == null || state != State.Connecting) return;
        state = State.Connected;
        if (OnConnectedEvent != null) OnConnectedEvent(); else connection.isAuthenticated = true;
    }

    private static void OnTransportDisconnected()
    {
        if (connection == null || state == State.Disconnected) return;
        state = State.Disconnected;
        ready = connection.isReady = false;
        OnDisconnectedEvent?.Invoke();
    }

    /// <summary>A side of the host's pair dropped it: server and client hear of it on the next frame.</summary>
    internal static void DisconnectHost() => EngineLoop.Post(() =>
    {
        if (!(connection is LocalConnectionToServer local)) return;
        NetworkServer.RemoveConnection(local.peer);
        OnTransportDisconnected();
    });

    public static void Disconnect()
    {
        if (connection == null) return;
        if (connection is LocalConnectionToServer local) NetworkServer.RemoveConnection(local.peer);
        else if (state != State.Disconnected) Transport.active?.ClientDisconnect();
        state = State.Disconnected;
        ready = connection.isReady = false;
    }

    /// <summary>Stops the client side of every object (a remote server's objects are destroyed) and forgets the connection.</summary>
    public static void Shutdown()
    {
        bool host = isHostClient;
        foreach (NetworkIdentity identity in spawned.Values.Where(i => i != null).ToList())
        {
            StopClientSide(identity);
            if (!host && identity.sceneId == 0) UnityEngine.Object.Destroy(identity.gameObject);
        }
        spawned.Clear();
        localPlayer = null; ready = isLoadingScene = false; connection = null; state = State.Disconnected;
        handlers.Clear();
    }

    public static bool Ready()
    {
        if (connection == null || ready) { Debug.LogWarning("NetworkClient.Ready: no connection, or ready already."); return false; }
        ready = connection.isReady = true;
        Send(new ReadyMessage());
        return true;
    }

    public static bool AddPlayer()
    {
        if (connection == null || !ready) { Debug.LogError("NetworkClient.AddPlayer: not connected and ready."); return false; }
        Send(new AddPlayerMessage());
        return true;
    }

    /// <summary>Lets the client create copies of the prefab when the server spawns one (its assetId comes from its name).</summary>
    public static void RegisterPrefab(GameObject prefab)
    {
        NetworkIdentity identity = prefab == null ? null : prefab.GetComponent<NetworkIdentity>();
        if (identity == null) { Debug.LogError($"RegisterPrefab: {prefab} has no NetworkIdentity."); return; }
        if (identity.assetId == 0) identity.assetId = NetworkIdentity.AssetIdOf(prefab.name);
        prefabs[identity.assetId] = prefab;
    }

    private static void OnSpawn(SpawnMessage msg)
    {
        NetworkIdentity identity;
        if (isHostClient)
        {
            // The host's client shares the server's objects.
            if (!NetworkServer.spawned.TryGetValue(msg.netId, out identity) || identity == null) return;
        }
        else if (!spawned.TryGetValue(msg.netId, out identity) || identity == null)
        {
            // Scene objects are matched by a hash of their scene name and hierarchy path, computed
            // at this point, unlike Mirror, which uses sceneIds assigned to them in the editor.
            identity = msg.sceneId != 0
                ? UnityEngine.Object.FindObjectsOfType<NetworkIdentity>().FirstOrDefault(i => !i.isClient && NetworkIdentity.SceneIdOf(i) == msg.sceneId)
                : prefabs.TryGetValue(msg.assetId, out GameObject prefab) ? UnityEngine.Object.Instantiate(prefab).GetComponent<NetworkIdentity>() : null;
            if (identity == null) { Debug.LogWarning($"NetworkClient: no prefab {msg.assetId} or scene object {msg.sceneId} for netId {msg.netId}."); return; }
            identity.ResetState();
            identity.netId = msg.netId;
            identity.transform.position = msg.position;
            identity.transform.rotation = msg.rotation;
            identity.transform.localScale = msg.scale;
        }
        // The start callbacks run as each SpawnMessage arrives, unlike Mirror, which holds them
        // for the first batch of spawns until the spawn-finished message comes.
        Apply(identity, msg.isOwner, msg.isLocalPlayer);
    }

    private static void Apply(NetworkIdentity identity, bool isOwner, bool isLocalPlayer)
    {
        identity.isClient = true;
        identity.connectionToServer = connection;
        identity.isOwned = isOwner;
        identity.isLocalPlayer = isLocalPlayer;
        spawned[identity.netId] = identity;
        if (isLocalPlayer) localPlayer = identity;
        else if (localPlayer == identity) localPlayer = null;
        identity.UpdateClientCallbacks();
    }

    internal static void StopClientSide(NetworkIdentity identity)
    {
        if (identity == null || !identity.isClient) return;
        if (spawned.TryGetValue(identity.netId, out NetworkIdentity found) && ReferenceEquals(found, identity)) spawned.Remove(identity.netId);
        if (localPlayer == identity) localPlayer = null;
        identity.StopClient();
    }
}
