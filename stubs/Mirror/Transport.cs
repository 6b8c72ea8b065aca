// Stand-in for Mirror's Transport: the events a transport raises (tests fire them to stand in for a
// remote peer, with bytes from NetworkMessages.Pack) and what NetworkServer/NetworkClient ask of it.
using System;
using UnityEngine;

namespace Mirror;

public abstract class Transport : MonoBehaviour
{
    public static Transport active;

    public Action OnClientConnected;
    public Action<ArraySegment<byte>, int> OnClientDataReceived;
    public Action OnClientDisconnected;
    /// <summary>A remote client connected: its connection id (not 0) and its address.</summary>
    public Action<int, string> OnServerConnected;
    public Action<int, ArraySegment<byte>, int> OnServerDataReceived;
    public Action<int> OnServerDisconnected;

    public abstract void ClientConnect(string address);
    public abstract void ClientSend(ArraySegment<byte> segment, int channelId = Channels.Reliable);
    public abstract void ClientDisconnect();
    public abstract Uri ServerUri();
    public abstract bool ServerActive();
    public abstract void ServerStart();
    public abstract void ServerSend(int connectionId, ArraySegment<byte> segment, int channelId = Channels.Reliable);
    public abstract void ServerDisconnect(int connectionId);
    public abstract void ServerStop();
}
