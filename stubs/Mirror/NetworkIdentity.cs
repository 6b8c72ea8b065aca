// Stand-in for Mirror's NetworkIdentity and NetworkBehaviour: an object's netId and its server/client
// state (isServer, isClient, isOwned, isLocalPlayer, connectionToClient/ToServer), the start/stop
// callbacks of its NetworkBehaviours (each start called once), and client authority.
using System;
using UnityEngine;

namespace Mirror;

public sealed class NetworkIdentity : MonoBehaviour
{
    [SerializeField] private uint registeredAssetId;
    private bool serverStarted, clientStarted, localPlayerStarted, authorityStarted;

    public uint netId { get; internal set; }
    /// <summary>Not 0 for objects that were in a loaded scene when the server spawned them.</summary>
    public ulong sceneId { get; internal set; }
    /// <summary>Not 0 once the prefab was registered (NetworkClient.RegisterPrefab).</summary>
    public uint assetId { get => registeredAssetId; internal set => registeredAssetId = value; }
    public bool isServer { get; internal set; }
    public bool isClient { get; internal set; }
    public bool isOwned { get; internal set; }
    public bool isLocalPlayer { get; internal set; }
    /// <summary>On the server: the connection owning this object (null: the server).</summary>
    public NetworkConnectionToClient connectionToClient { get; internal set; }
    public NetworkConnection connectionToServer { get; internal set; }
    public NetworkBehaviour[] NetworkBehaviours => GetComponents<NetworkBehaviour>();

    /// <summary>Server: gives conn authority; its client gets OnStartAuthority a frame later.</summary>
    public bool AssignClientAuthority(NetworkConnectionToClient conn)
    {
        if (!isServer || conn == null || (connectionToClient != null && connectionToClient != conn))
        {
            Debug.LogError($"AssignClientAuthority {name}: needs a spawned object on the server, a connection, and no other owner.");
            return false;
        }
        connectionToClient = conn;
        conn.owned.Add(this);
        conn.Send(new ChangeOwnerMessage { netId = netId, isOwner = true, isLocalPlayer = conn.identity == this });
        return true;
    }

    /// <summary>Server: takes authority back; the former owner gets OnStopAuthority a frame later.</summary>
    public void RemoveClientAuthority()
    {
        NetworkConnectionToClient previous = connectionToClient;
        if (!isServer || previous == null) return;
        if (previous.identity == this) { Debug.LogError($"RemoveClientAuthority {name}: it is {previous}'s player."); return; }
        connectionToClient = null;
        previous.owned.Remove(this);
        previous.Send(new ChangeOwnerMessage { netId = netId });
    }

    internal void ResetState()
    {
        netId = 0;
        isServer = isClient = isOwned = isLocalPlayer = false;
        connectionToClient = null;
        connectionToServer = null;
        serverStarted = clientStarted = localPlayerStarted = authorityStarted = false;
    }

    internal void StartServer() { if (!serverStarted) { serverStarted = true; Each(b => b.OnStartServer()); } }
    internal void StopServer() { if (serverStarted) { serverStarted = false; Each(b => b.OnStopServer()); } }

    /// <summary>Brings the client callbacks in line with isClient, isLocalPlayer and isOwned.</summary>
    internal void UpdateClientCallbacks()
    {
        if (!clientStarted) { clientStarted = true; Each(b => b.OnStartClient()); }
        if (localPlayerStarted != isLocalPlayer)
        {
            localPlayerStarted = isLocalPlayer;
            Each(b => { if (isLocalPlayer) b.OnStartLocalPlayer(); else b.OnStopLocalPlayer(); });
        }
        if (authorityStarted != isOwned)
        {
            authorityStarted = isOwned;
            Each(b => { if (isOwned) b.OnStartAuthority(); else b.OnStopAuthority(); });
        }
    }

    internal void StopClient()
    {
        isOwned = isLocalPlayer = false;
        if (clientStarted)
        {
            UpdateClientCallbacks(); // stops authority and local player
            clientStarted = false;
            Each(b => b.OnStopClient());
        }
        isClient = false;
        connectionToServer = null;
    }

    private void Each(Action<NetworkBehaviour> callback)
    {
        if (this == null) return;
        foreach (NetworkBehaviour behaviour in NetworkBehaviours)
        {
            try { callback(behaviour); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    // Destroyed without NetworkServer.Destroy (e.g. its scene unloaded): it leaves the spawned tables.
    private void OnDestroy()
    {
        if (NetworkServer.IsSpawned(this)) NetworkServer.DestroyObject(this, false);
        else NetworkClient.StopClientSide(this);
    }

    internal static uint AssetIdOf(string prefabName) => (uint)Fnv(prefabName) | 1;

    /// <summary>A hash of the object's scene name and hierarchy path (the same on server and client).</summary>
    internal static ulong SceneIdOf(NetworkIdentity identity)
    {
        string path = identity.name;
        for (Transform t = identity.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return Fnv(identity.gameObject.scene.name + ":" + path) | 1;
    }

    private static ulong Fnv(string text)
    {
        ulong hash = 14695981039346656037;
        foreach (char c in text ?? "") hash = (hash ^ c) * 1099511628211;
        return hash;
    }
}

public class NetworkBehaviour : MonoBehaviour
{
    private NetworkIdentity identity;

    public NetworkIdentity netIdentity => identity != null ? identity : identity = GetComponent<NetworkIdentity>();
    public uint netId => netIdentity != null ? netIdentity.netId : 0;
    public bool isServer => netIdentity != null && netIdentity.isServer;
    public bool isClient => netIdentity != null && netIdentity.isClient;
    public bool isOwned => netIdentity != null && netIdentity.isOwned;
    public bool isLocalPlayer => netIdentity != null && netIdentity.isLocalPlayer;
    public NetworkConnectionToClient connectionToClient => netIdentity != null ? netIdentity.connectionToClient : null;
    public NetworkConnection connectionToServer => netIdentity != null ? netIdentity.connectionToServer : null;

    public virtual void OnStartServer() { }
    public virtual void OnStopServer() { }
    public virtual void OnStartClient() { }
    public virtual void OnStopClient() { }
    public virtual void OnStartLocalPlayer() { }
    public virtual void OnStopLocalPlayer() { }
    public virtual void OnStartAuthority() { }
    public virtual void OnStopAuthority() { }
}
