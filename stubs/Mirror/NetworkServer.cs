// Stand-in for Mirror's NetworkServer: connections (the host's own and the transport's), handlers,
// readiness, spawning with netIds from 1 up (server callbacks at once; a SpawnMessage to every ready
// client, which on the host runs the client callbacks a frame later), authority and destroy.
// NetworkServer.Reset() clears all static state of the Mirror stand-in for a fresh run.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mirror;

public static class NetworkServer
{
    private static readonly MessageHandlers handlers = new MessageHandlers("NetworkServer");
    private static uint nextNetId = 1;

    public static bool active { get; private set; }
    public static bool isLoadingScene;
    public static readonly Dictionary<int, NetworkConnectionToClient> connections = new Dictionary<int, NetworkConnectionToClient>();
    public static readonly Dictionary<uint, NetworkIdentity> spawned = new Dictionary<uint, NetworkIdentity>();
    /// <summary>The host's own client connection (null without a host client).</summary>
    public static NetworkConnectionToClient localConnection { get; private set; }

    // Set by the NetworkManager: a client connected (not yet authenticated) / left.
    internal static Action<NetworkConnectionToClient> OnConnectedEvent, OnDisconnectedEvent;
    private static int maxConnections;

    /// <summary>Clears every static of the Mirror stand-in (server, client, manager, transport, discovery).</summary>
    public static void Reset()
    {
        active = false; isLoadingScene = false; nextNetId = 1; localConnection = null;
        connections.Clear(); spawned.Clear(); handlers.Clear();
        OnConnectedEvent = OnDisconnectedEvent = null;
        NetworkClient.ResetStatics();
        NetworkManager.ResetStatics();
        Transport.active = null;
        Discovery.DiscoveryRegistry.Clear();
    }

    public static void Listen(int maxConns)
    {
        Transport transport = Transport.active ?? throw new InvalidOperationException("NetworkServer.Listen: no Transport is active.");
        maxConnections = maxConns;
        transport.OnServerConnected = OnTransportConnected;
        transport.OnServerDataReceived = (id, data, channel) => { if (connections.TryGetValue(id, out var c)) HandleData(c, data.ToArray()); };
        transport.OnServerDisconnected = id => { if (connections.TryGetValue(id, out var c)) RemoveConnection(c); };
        transport.ServerStart();
        // Only ReadyMessage gets a server handler here. Mirror's Listen also registers its own
        // internal handlers, such as the one for commands.
        ReplaceHandler<ReadyMessage>((conn, msg) => SetClientReady(conn));
        active = true;
    }

    public static void RegisterHandler<T>(Action<NetworkConnectionToClient, T> handler, bool requireAuthentication = true) where T : NetworkMessage =>
        handlers.Set<T>((c, m) => handler((NetworkConnectionToClient)c, m), requireAuthentication, true);

    public static void ReplaceHandler<T>(Action<NetworkConnectionToClient, T> handler, bool requireAuthentication = true) where T : NetworkMessage =>
        handlers.Set<T>((c, m) => handler((NetworkConnectionToClient)c, m), requireAuthentication, false);

    public static bool UnregisterHandler<T>() where T : NetworkMessage => handlers.Remove<T>();

    internal static void HandleData(NetworkConnectionToClient conn, byte[] bytes) => handlers.Handle(conn, bytes);

    private static void OnTransportConnected(int connectionId, string address)
    {
        if (!active || connectionId == NetworkConnection.LocalConnectionId || connections.ContainsKey(connectionId) || connections.Count >= maxConnections)
        {
            Debug.LogWarning($"NetworkServer: refusing transport connection {connectionId}.");
            Transport.active?.ServerDisconnect(connectionId);
            return;
        }
        AddConnection(new NetworkConnectionToClient(connectionId, address));
    }

    internal static void AddConnection(NetworkConnectionToClient conn)
    {
        // An id that is already in the table is overwritten here. Mirror's AddConnection leaves
        // the table unchanged and returns false.
        connections[conn.connectionId] = conn;
        if (conn is LocalConnectionToClient) localConnection = conn;
        if (OnConnectedEvent != null) OnConnectedEvent(conn); else conn.isAuthenticated = true;
    }

    internal static void RemoveConnection(NetworkConnectionToClient conn)
    {
        if (!connections.Remove(conn.connectionId)) return;
        if (conn == localConnection) localConnection = null;
        conn.isReady = false;
        if (OnDisconnectedEvent != null) OnDisconnectedEvent(conn); else DestroyPlayerForConnection(conn);
    }

    /// <summary>Drops every client, stops and destroys the spawned objects (scene objects stay) and the transport.</summary>
    public static void Shutdown()
    {
        if (!active) return;
        foreach (NetworkConnectionToClient conn in connections.Values.ToList())
        {
            if (!(conn is LocalConnectionToClient)) Transport.active?.ServerDisconnect(conn.connectionId);
            RemoveConnection(conn);
        }
        foreach (NetworkIdentity identity in spawned.Values.ToList()) DestroyObject(identity, identity.sceneId == 0);
        Transport.active?.ServerStop();
        handlers.Clear();
        active = isLoadingScene = false;
    }

    /// <summary>
    /// This stub sends even when the server is not active. Mirror logs a warning and sends nothing
    /// in that case.
    /// </summary>
    public static void SendToAll<T>(T message, int channelId = Channels.Reliable, bool sendToReadyOnly = false) where T : NetworkMessage
    {
        foreach (NetworkConnectionToClient conn in connections.Values.ToList())
            if (!sendToReadyOnly || conn.isReady) conn.Send(message, channelId);
    }

    public static void SetClientReady(NetworkConnectionToClient conn)
    {
        conn.isReady = true;
        // Every spawned object is sent to the connection, with no observer list or interest
        // management behind it. Mirror spawns for a connection only the objects it observes.
        foreach (NetworkIdentity identity in spawned.Values.ToList()) conn.Send(SpawnMessageFor(identity, conn));
    }

    public static void SetAllClientsNotReady()
    {
        foreach (NetworkConnectionToClient conn in connections.Values.Where(c => c.isReady).ToList())
        {
            conn.isReady = false;
            conn.Send(new NotReadyMessage());
        }
    }

    public static bool AddPlayerForConnection(NetworkConnectionToClient conn, GameObject player)
    {
        NetworkIdentity identity = IdentityOf(player, "AddPlayerForConnection");
        if (identity == null) return false;
        if (conn.identity != null) { Debug.LogWarning($"AddPlayerForConnection: {conn} has a player already."); return false; }
        conn.identity = identity;
        if (!conn.isReady) SetClientReady(conn);
        Spawn(player, conn);
        return true;
    }

    public static bool ReplacePlayerForConnection(NetworkConnectionToClient conn, GameObject player, bool keepAuthority = false)
    {
        NetworkIdentity identity = IdentityOf(player, "ReplacePlayerForConnection");
        NetworkIdentity previous = conn?.identity;
        if (identity == null || conn == null) return false;
        if (previous == identity) return true;
        conn.identity = identity;
        if (!IsSpawned(identity)) Spawn(player, conn);
        else
        {
            identity.connectionToClient = conn;
            conn.owned.Add(identity);
            conn.Send(new ChangeOwnerMessage { netId = identity.netId, isOwner = true, isLocalPlayer = true });
        }
        if (previous == null) return true;
        conn.Send(new ChangeOwnerMessage { netId = previous.netId, isOwner = keepAuthority, isLocalPlayer = false });
        if (!keepAuthority) { previous.connectionToClient = null; conn.owned.Remove(previous); }
        return true;
    }

    private static NetworkIdentity IdentityOf(GameObject obj, string caller)
    {
        NetworkIdentity identity = obj == null ? null : obj.GetComponent<NetworkIdentity>();
        if (identity == null) Debug.LogError($"{caller}: {obj} has no NetworkIdentity.");
        return identity;
    }

    internal static bool IsSpawned(NetworkIdentity identity) =>
        identity.netId != 0 && spawned.TryGetValue(identity.netId, out NetworkIdentity found) && ReferenceEquals(found, identity);

    /// <summary>Gives the object the next netId, runs its server callbacks and sends it to every ready client.</summary>
    public static void Spawn(GameObject obj, NetworkConnection ownerConnection = null)
    {
        if (!active) { Debug.LogError($"Spawn {obj}: the server is not active."); return; }
        NetworkIdentity identity = IdentityOf(obj, "Spawn");
        if (identity == null) return;
        if (IsSpawned(identity)) { Debug.LogWarning($"Spawn {obj}: spawned already."); return; }
        var owner = ownerConnection as NetworkConnectionToClient;
        identity.ResetState();
        identity.netId = nextNetId++;
        identity.isServer = true;
        identity.connectionToClient = owner;
        owner?.owned.Add(identity);
        spawned[identity.netId] = identity;
        identity.StartServer();
        foreach (NetworkConnectionToClient conn in connections.Values.Where(c => c.isReady).ToList()) conn.Send(SpawnMessageFor(identity, conn));
    }

    /// <summary>
    /// The payload is always empty, so no component state travels with the spawn. Mirror fills it
    /// with the serialized state of the object's NetworkBehaviours.
    /// </summary>
    private static SpawnMessage SpawnMessageFor(NetworkIdentity identity, NetworkConnectionToClient conn) => new SpawnMessage
    {
        netId = identity.netId, isLocalPlayer = conn.identity == identity, isOwner = identity.connectionToClient == conn,
        sceneId = identity.sceneId, assetId = identity.assetId, position = identity.transform.position,
        rotation = identity.transform.rotation, scale = identity.transform.localScale, payload = new ArraySegment<byte>(Array.Empty<byte>()),
    };

    /// <summary>Spawns every live NetworkIdentity of the loaded scenes that is not spawned yet.</summary>
    public static bool SpawnObjects()
    {
        if (!active) return false;
        // FindObjectsOfType leaves out inactive objects, so a disabled scene object is never
        // spawned here. Mirror's SpawnObjects enables its scene objects first and then spawns
        // them.
        foreach (NetworkIdentity identity in UnityEngine.Object.FindObjectsOfType<NetworkIdentity>())
        {
            if (IsSpawned(identity)) continue;
            identity.sceneId = NetworkIdentity.SceneIdOf(identity);
            Spawn(identity.gameObject);
        }
        return true;
    }

    /// <summary>Stops the object on the server and its clients, then destroys it.</summary>
    public static void Destroy(GameObject obj)
    {
        NetworkIdentity identity = obj == null ? null : obj.GetComponent<NetworkIdentity>();
        if (identity != null && IsSpawned(identity)) DestroyObject(identity, true);
        else if (obj != null) UnityEngine.Object.Destroy(obj);
    }

    internal static void DestroyObject(NetworkIdentity identity, bool destroyGameObject)
    {
        spawned.Remove(identity.netId);
        NetworkConnectionToClient owner = identity.connectionToClient;
        owner?.owned.Remove(identity);
        if (owner != null && owner.identity == identity) owner.identity = null;
        foreach (NetworkConnectionToClient conn in connections.Values.Where(c => c.isReady && !(c is LocalConnectionToClient)).ToList())
            conn.Send(new ObjectDestroyMessage { netId = identity.netId });
        NetworkClient.StopClientSide(identity);
        identity.StopServer();
        identity.ResetState();
        if (destroyGameObject && identity != null) UnityEngine.Object.Destroy(identity.gameObject);
    }

    /// <summary>Destroys the connection's player and what it owns (scene objects only lose their owner).</summary>
    public static void DestroyPlayerForConnection(NetworkConnectionToClient conn)
    {
        foreach (NetworkIdentity identity in conn.owned.ToList())
            if (identity != null && identity.sceneId != 0 && identity != conn.identity) identity.RemoveClientAuthority();
            else if (identity != null && IsSpawned(identity)) DestroyObject(identity, true);
        if (conn.identity != null && IsSpawned(conn.identity)) DestroyObject(conn.identity, true);
        conn.owned.Clear();
        conn.identity = null;
    }
}
