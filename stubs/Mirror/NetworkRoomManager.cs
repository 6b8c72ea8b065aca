// Stand-in for Mirror's NetworkRoomManager and NetworkRoomPlayer: in the room scene each connection
// gets a room player (roomSlots, index); readiness (readyToBegin) is recounted by the manager, which
// calls OnRoomServerPlayersReady/NotReady when allPlayersReady flips; clients entering or leaving the
// room scene call CallOnClientEnterRoom/ExitRoom. No weaver: the SyncVar hooks ReadyStateChanged and
// IndexChanged run when ReadyToBegin/index are set to a new value.
using System.Collections.Generic;
using UnityEngine;

namespace Mirror;

public class NetworkRoomManager : NetworkManager
{
    public int minPlayers = 1;
    public NetworkRoomPlayer roomPlayerPrefab;
    [Scene] public string RoomScene;
    [Scene] public string GameplayScene;
    public List<NetworkRoomPlayer> roomSlots = new List<NetworkRoomPlayer>();
    public int clientIndex;
    private bool playersReady;

    /// <summary>A new value calls OnRoomServerPlayersReady (true) or OnRoomServerPlayersNotReady (false).</summary>
    public bool allPlayersReady
    {
        get => playersReady;
        set
        {
            if (playersReady == value) return;
            playersReady = value;
            if (value) OnRoomServerPlayersReady(); else OnRoomServerPlayersNotReady();
        }
    }

    /// <summary>All ready: at least minPlayers room players and every one ready.</summary>
    public void ReadyStatusChanged()
    {
        roomSlots.RemoveAll(p => p == null);
        allPlayersReady = roomSlots.Count >= minPlayers && roomSlots.TrueForAll(p => p.readyToBegin);
    }

    public void RecalculateRoomPlayerIndices()
    {
        roomSlots.RemoveAll(p => p == null);
        for (int i = 0; i < roomSlots.Count; i++) roomSlots[i].index = i;
    }

    public void CallOnClientEnterRoom()
    {
        OnRoomClientEnter();
        foreach (NetworkRoomPlayer player in roomSlots) if (player != null) player.OnClientEnterRoom();
    }

    public void CallOnClientExitRoom()
    {
        OnRoomClientExit();
        foreach (NetworkRoomPlayer player in roomSlots) if (player != null) player.OnClientExitRoom();
    }

    internal override void RegisterClientPrefabs()
    {
        base.RegisterClientPrefabs();
        if (roomPlayerPrefab != null) NetworkClient.RegisterPrefab(roomPlayerPrefab.gameObject);
    }

    internal override void OnNetworkStopped()
    {
        roomSlots.Clear();
        playersReady = false;
    }

    public override void OnServerConnect(NetworkConnectionToClient conn)
    {
        if (numPlayers >= maxConnections) conn.Disconnect();
        else OnRoomServerConnect(conn);
    }

    public override void OnServerDisconnect(NetworkConnectionToClient conn)
    {
        if (conn.identity != null) roomSlots.Remove(conn.identity.GetComponent<NetworkRoomPlayer>());
        if (Utils.IsSceneActive(RoomScene)) RecalculateRoomPlayerIndices();
        OnRoomServerDisconnect(conn);
        base.OnServerDisconnect(conn);
        ReadyStatusChanged();
    }

    /// <summary>In the room scene: a room player (OnRoomServerCreateRoomPlayer, else roomPlayerPrefab); elsewhere OnRoomServerAddPlayer.</summary>
    public override void OnServerAddPlayer(NetworkConnectionToClient conn)
    {
        clientIndex++;
        if (!Utils.IsSceneActive(RoomScene)) { OnRoomServerAddPlayer(conn); return; }
        if (roomSlots.Count >= maxConnections) return;
        allPlayersReady = false;
        GameObject roomPlayer = OnRoomServerCreateRoomPlayer(conn);
        if (roomPlayer == null) roomPlayer = Instantiate(roomPlayerPrefab.gameObject, Vector3.zero, Quaternion.identity);
        NetworkServer.AddPlayerForConnection(conn, roomPlayer);
    }

    public override void OnServerSceneChanged(string sceneName) => OnRoomServerSceneChanged(sceneName);
    public override void OnStartServer() => OnRoomStartServer();
    public override void OnStopServer() => OnRoomStopServer();
    public override void OnStartHost() => OnRoomStartHost();
    public override void OnStopHost() => OnRoomStopHost();
    public override void OnStartClient() => OnRoomStartClient();
    public override void OnStopClient() => OnRoomStopClient();

    public override void OnClientConnect()
    {
        OnRoomClientConnect();
        base.OnClientConnect();
    }

    public override void OnClientDisconnect()
    {
        OnRoomClientDisconnect();
        base.OnClientDisconnect();
    }

    public override void OnClientSceneChanged()
    {
        if (Utils.IsSceneActive(RoomScene)) CallOnClientEnterRoom(); else CallOnClientExitRoom();
        base.OnClientSceneChanged();
        OnRoomClientSceneChanged();
    }

    public virtual void OnRoomStartHost() { }
    public virtual void OnRoomStopHost() { }
    public virtual void OnRoomStartServer() { }
    public virtual void OnRoomStopServer() { }
    public virtual void OnRoomServerConnect(NetworkConnectionToClient conn) { }
    public virtual void OnRoomServerDisconnect(NetworkConnectionToClient conn) { }
    public virtual void OnRoomServerSceneChanged(string sceneName) { }
    /// <summary>A room player object for conn, or null for one from roomPlayerPrefab.</summary>
    public virtual GameObject OnRoomServerCreateRoomPlayer(NetworkConnectionToClient conn) => null;
    /// <summary>A game player object for conn, or null to keep the room player.</summary>
    public virtual GameObject OnRoomServerCreateGamePlayer(NetworkConnectionToClient conn, GameObject roomPlayer) => null;
    /// <summary>A player asked for outside the room scene: the NetworkManager's (playerPrefab).</summary>
    public virtual void OnRoomServerAddPlayer(NetworkConnectionToClient conn) => base.OnServerAddPlayer(conn);
    public virtual bool OnRoomServerSceneLoadedForPlayer(NetworkConnectionToClient conn, GameObject roomPlayer, GameObject gamePlayer) => true;
    /// <summary>All ready: the server moves to the gameplay scene.</summary>
    public virtual void OnRoomServerPlayersReady() => ServerChangeScene(GameplayScene);
    public virtual void OnRoomServerPlayersNotReady() { }
    public virtual void OnRoomClientEnter() { }
    public virtual void OnRoomClientExit() { }
    public virtual void OnRoomClientConnect() { }
    public virtual void OnRoomClientDisconnect() { }
    public virtual void OnRoomStartClient() { }
    public virtual void OnRoomStopClient() { }
    public virtual void OnRoomClientSceneChanged() { }
}

public class NetworkRoomPlayer : NetworkBehaviour
{
    [SyncVar(hook = nameof(ReadyStateChanged))] public bool readyToBegin;
    [SyncVar(hook = nameof(IndexChanged))] private int slot;

    /// <summary>Sets readyToBegin; a new value calls ReadyStateChanged(old, new).</summary>
    public bool ReadyToBegin
    {
        get => readyToBegin;
        set { bool old = readyToBegin; readyToBegin = value; if (old != value) ReadyStateChanged(old, value); }
    }

    /// <summary>The player's slot in the room; a new value calls IndexChanged(old, new).</summary>
    public int index
    {
        get => slot;
        set { int old = slot; slot = value; if (old != value) IndexChanged(old, value); }
    }

    public virtual void Start()
    {
        if (!(NetworkManager.singleton is NetworkRoomManager room)) return;
        if (room.dontDestroyOnLoad) DontDestroyOnLoad(gameObject);
        if (!room.roomSlots.Contains(this)) room.roomSlots.Add(this);
        if (NetworkServer.active) room.RecalculateRoomPlayerIndices();
        if (NetworkClient.active) room.CallOnClientEnterRoom();
    }

    public virtual void OnDisable() { if (NetworkManager.singleton is NetworkRoomManager room) room.roomSlots.Remove(this); }

    /// <summary>[Command]: sets ReadyToBegin and lets the manager recount.</summary>
    [Command]
    public void CmdChangeReadyState(bool readyState)
    {
        ReadyToBegin = readyState;
        (NetworkManager.singleton as NetworkRoomManager)?.ReadyStatusChanged();
    }

    public virtual void IndexChanged(int oldIndex, int newIndex) { }
    public virtual void ReadyStateChanged(bool oldReadyState, bool newReadyState) { }
    public virtual void OnClientEnterRoom() { }
    public virtual void OnClientExitRoom() { }
    /// <summary>No immediate-mode GUI in the stand-in: nothing is drawn.</summary>
    public virtual void OnGUI() { }
}
