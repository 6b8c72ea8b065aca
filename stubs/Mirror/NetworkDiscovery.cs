// Stand-in for Mirror's LAN discovery (NetworkDiscoveryBase<TRequest, TResponse>). No broadcast: a
// request reaches every discovery of this process that advertises while its transport listens. Both
// request and response are written with Writer<T> (after a handshake number) and read back with
// Reader<T> on a later frame; the response reaches ProcessResponse from the server's loopback endpoint.
// A discovering client repeats its request every ActiveDiscoveryInterval seconds until StopDiscovery.
using System;
using System.Collections.Generic;
using System.Net;
using UnityEngine;

namespace Mirror.Discovery;

internal static class DiscoveryRegistry
{
    internal interface IPeer { void Receive(byte[] bytes, IPEndPoint from, bool isRequest); }

    internal static readonly List<IPeer> advertisers = new List<IPeer>();
    internal static readonly Dictionary<int, IPeer> searchers = new Dictionary<int, IPeer>();
    internal static int nextClientPort;

    internal static void Clear() { advertisers.Clear(); searchers.Clear(); nextClientPort = 0; }
}

public abstract class NetworkDiscoveryBase<TRequest, TResponse> : MonoBehaviour, DiscoveryRegistry.IPeer
    where TRequest : NetworkMessage where TResponse : NetworkMessage
{
    /// <summary>Messages with another number are ignored (0: one derived from the two message types).</summary>
    public long secretHandshake;
    public int serverBroadcastListenPort = 47777;
    public bool enableActiveDiscovery = true;
    public float ActiveDiscoveryInterval = 3;
    /// <summary>The transport whose ServerUri answers requests (found on this object, else the active one).</summary>
    public Transport transport;

    private bool advertising, discovering;
    private int clientPort;
    private double nextRequestTime;

    private long Handshake => secretHandshake != 0 ? secretHandshake : (typeof(TRequest).FullName + "|" + typeof(TResponse).FullName).GetHashCode();

    public static long RandomLong() => new System.Random().NextInt64(long.MinValue, long.MaxValue);

    /// <summary>Answers requests from now on, while the transport listens.</summary>
    public void AdvertiseServer()
    {
        if (transport == null) transport = GetComponent<Transport>();
        if (transport == null) transport = Transport.active;
        if (!DiscoveryRegistry.advertisers.Contains(this)) DiscoveryRegistry.advertisers.Add(this);
        advertising = true;
        Debug.Log($"[NetworkDiscovery] advertising on port {serverBroadcastListenPort}");
    }

    /// <summary>Sends a request now and, with enableActiveDiscovery, every ActiveDiscoveryInterval seconds.</summary>
    public void StartDiscovery()
    {
        if (clientPort == 0) clientPort = 49152 + DiscoveryRegistry.nextClientPort++; // the dynamic port range, as an OS hands out
        DiscoveryRegistry.searchers[clientPort] = this;
        discovering = true;
        nextRequestTime = Time.time + ActiveDiscoveryInterval;
        SendRequest();
    }

    /// <summary>Stops searching (advertising ends when this component is disabled).</summary>
    public void StopDiscovery()
    {
        discovering = false;
        DiscoveryRegistry.searchers.Remove(clientPort);
    }

    private void Update()
    {
        if (!discovering || !enableActiveDiscovery || Time.time < nextRequestTime) return;
        nextRequestTime = Time.time + ActiveDiscoveryInterval;
        SendRequest();
    }

    private void OnDisable()
    {
        StopDiscovery();
        advertising = false;
        DiscoveryRegistry.advertisers.Remove(this);
    }

    private byte[] Pack<T>(T message)
    {
        var writer = new NetworkWriter();
        writer.WriteLong(Handshake);
        writer.Write(message);
        return writer.ToArray();
    }

    private void SendRequest()
    {
        byte[] bytes = Pack(GetRequest());
        var from = new IPEndPoint(IPAddress.Loopback, clientPort);
        foreach (DiscoveryRegistry.IPeer advertiser in DiscoveryRegistry.advertisers.ToArray())
            EngineLoop.Post(() => advertiser.Receive(bytes, from, true));
    }

    void DiscoveryRegistry.IPeer.Receive(byte[] bytes, IPEndPoint from, bool isRequest)
    {
        if (this == null || (isRequest ? !advertising || transport == null || !transport.ServerActive() : !discovering)) return;
        var reader = new NetworkReader(bytes);
        TRequest request = default;
        TResponse response = default;
        try
        {
            if (reader.ReadLong() != Handshake) return;
            if (isRequest) request = reader.Read<TRequest>(); else response = reader.Read<TResponse>();
        }
        catch (Exception e)
        {
            Debug.LogWarning($"[NetworkDiscovery] unreadable message from {from}: {e.Message}");
            return;
        }
        if (isRequest) ProcessClientRequest(request, from); else ProcessResponse(response, from);
    }

    /// <summary>Sends ProcessRequest's response (none when null) back to the requesting endpoint.</summary>
    protected virtual void ProcessClientRequest(TRequest request, IPEndPoint endpoint)
    {
        TResponse response = ProcessRequest(request, endpoint);
        if (response == null) return;
        byte[] bytes = Pack(response);
        var server = new IPEndPoint(IPAddress.Loopback, serverBroadcastListenPort);
        EngineLoop.Post(() => { if (DiscoveryRegistry.searchers.TryGetValue(endpoint.Port, out var searcher)) searcher.Receive(bytes, server, false); });
    }

    protected abstract TRequest GetRequest();
    protected abstract TResponse ProcessRequest(TRequest request, IPEndPoint endpoint);
    protected abstract void ProcessResponse(TResponse response, IPEndPoint endpoint);
}
