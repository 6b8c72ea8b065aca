// Stand-in for kcp2k's KcpTransport. No sockets, so it reaches no other process: a client-only connect
// fails on a later frame unless a test, standing in for the server, fires OnClientConnected before
// that frame. Tests play remote peers by firing the transport's Actions and read what was sent to
// those peers through the SentToServer/SentToClient events (stand-in extras).
using System;
using System.Net;
using Mirror;
using UnityEngine;

namespace kcp2k;

public class KcpTransport : Transport
{
    public ushort Port = 7777;
    private bool listening;
    private int connectAttempt;

    /// <summary>The bytes ClientSend put on the wire toward the server.</summary>
    public event Action<byte[]> SentToServer;
    /// <summary>The bytes ServerSend put on the wire toward a client (its connection id).</summary>
    public event Action<int, byte[]> SentToClient;

    public override void ClientConnect(string address)
    {
        int attempt = ++connectAttempt;
        Debug.Log($"[KcpTransport] connecting to {address}:{Port}");
        EngineLoop.Post(() =>
        {
            if (attempt != connectAttempt || NetworkClient.isConnected) return;
            Debug.Log($"[KcpTransport] no server answered at {address}:{Port}");
            OnClientDisconnected?.Invoke();
        });
    }

    public override void ClientSend(ArraySegment<byte> segment, int channelId = Channels.Reliable) => SentToServer?.Invoke(segment.ToArray());

    public override void ClientDisconnect()
    {
        connectAttempt++;
        EngineLoop.Post(() => OnClientDisconnected?.Invoke());
    }

    public override Uri ServerUri() => new UriBuilder { Scheme = "kcp", Host = Dns.GetHostName(), Port = Port }.Uri;
    public override bool ServerActive() => listening;

    public override void ServerStart()
    {
        listening = true;
        Debug.Log($"[KcpTransport] server listening on port {Port}");
    }

    public override void ServerSend(int connectionId, ArraySegment<byte> segment, int channelId = Channels.Reliable) => SentToClient?.Invoke(connectionId, segment.ToArray());
    public override void ServerDisconnect(int connectionId) => EngineLoop.Post(() => OnServerDisconnected?.Invoke(connectionId));

    public override void ServerStop()
    {
        if (listening) Debug.Log($"[KcpTransport] server stopped (port {Port})");
        listening = false;
    }
}
