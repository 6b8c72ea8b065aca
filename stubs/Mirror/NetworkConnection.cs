// Stand-in for Mirror's connections. Send packs the message ([id][Writer<T> body]) into bytes. The
// host's own pair (LocalConnectionToClient/ToServer) hands them to the other side on the next frame
// (EngineLoop.Post), where Reader<T> reads them back; a remote peer's connection gives them to the
// transport (KcpTransport says how tests stand in for that peer).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mirror;

public abstract class NetworkConnection
{
    public const int LocalConnectionId = 0;

    public readonly int connectionId;
    public bool isAuthenticated;
    public bool isReady;
    public string address { get; internal set; }
    public NetworkIdentity identity { get; internal set; }
    public readonly HashSet<NetworkIdentity> owned = new HashSet<NetworkIdentity>();

    protected NetworkConnection(int connectionId, string address) { this.connectionId = connectionId; this.address = address; }

    public void Send<T>(T message, int channelId = Channels.Reliable) where T : NetworkMessage => SendBytes(NetworkMessages.Pack(message));

    protected abstract void SendBytes(byte[] bytes);

    public abstract void Disconnect();

    public override string ToString() => $"connection({connectionId})";
}

public class NetworkConnectionToClient : NetworkConnection
{
    public NetworkConnectionToClient(int connectionId, string address) : base(connectionId, address) { }

    protected override void SendBytes(byte[] bytes) => Transport.active?.ServerSend(connectionId, new ArraySegment<byte>(bytes));

    /// <summary>Asks the transport to drop the client; the server hears of it on a later frame.</summary>
    public override void Disconnect() => Transport.active?.ServerDisconnect(connectionId);
}

public class NetworkConnectionToServer : NetworkConnection
{
    public NetworkConnectionToServer(string address) : base(0, address) { }

    protected override void SendBytes(byte[] bytes) => Transport.active?.ClientSend(new ArraySegment<byte>(bytes));

    public override void Disconnect() => Transport.active?.ClientDisconnect();
}

/// <summary>The host server's connection to its own client (connectionId 0, "localhost").</summary>
public class LocalConnectionToClient : NetworkConnectionToClient
{
    internal LocalConnectionToServer peer;

    public LocalConnectionToClient() : base(LocalConnectionId, "localhost") { }

    protected override void SendBytes(byte[] bytes) => EngineLoop.Post(() => { if (NetworkClient.connection == peer) NetworkClient.HandleData(bytes); });

    public override void Disconnect() => NetworkClient.DisconnectHost();
}

/// <summary>The host client's connection to the server in the same process.</summary>
public class LocalConnectionToServer : NetworkConnectionToServer
{
    internal LocalConnectionToClient peer;

    public LocalConnectionToServer() : base("localhost") { }

    protected override void SendBytes(byte[] bytes) => EngineLoop.Post(() => { if (NetworkServer.localConnection == peer) NetworkServer.HandleData(peer, bytes); });

    public override void Disconnect() => NetworkClient.DisconnectHost();
}
