// Stand-in for Mirror's messages: the NetworkMessage marker, message ids (a hash of the type's full
// name), packing as [ushort id][body written by Writer<T>], the built-in message structs, and the
// attributes src/ uses (there is no weaver: [Command]/[ClientRpc] methods run as plain calls, which is
// right for a host, and [SyncVar] fields are plain fields).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mirror;

public interface NetworkMessage { }

public static class NetworkMessages
{
    private static readonly Dictionary<ushort, Type> known = new Dictionary<ushort, Type>();

    public static ushort GetId<T>()
    {
        uint hash = 2166136261;
        foreach (char c in typeof(T).FullName) hash = (hash ^ c) * 16777619;
        ushort id = (ushort)(hash ^ (hash >> 16));
        if (known.TryGetValue(id, out Type other) && other != typeof(T))
            throw new InvalidOperationException($"Message ids collide: {typeof(T)} and {other}.");
        known[id] = typeof(T);
        return id;
    }

    public static void Pack<T>(T message, NetworkWriter writer) where T : NetworkMessage
    {
        writer.WriteUShort(GetId<T>());
        writer.Write(message);
    }

    /// <summary>The packed bytes of a message (what a test feeds to a transport event).</summary>
    public static byte[] Pack<T>(T message) where T : NetworkMessage
    {
        var writer = new NetworkWriter();
        Pack(message, writer);
        return writer.ToArray();
    }

    /// <summary>The message type of packed bytes, when that type was seen in this process; else null.</summary>
    public static Type TypeOf(byte[] packed) =>
        packed.Length >= 2 && known.TryGetValue(new NetworkReader(packed).ReadUShort(), out Type t) ? t : null;

    /// <summary>Reads packed bytes as a T (throws when they hold another message).</summary>
    public static T Unpack<T>(byte[] packed) where T : NetworkMessage
    {
        var reader = new NetworkReader(packed);
        if (reader.ReadUShort() != GetId<T>()) throw new InvalidOperationException($"The bytes do not hold a {typeof(T).Name}.");
        return reader.Read<T>();
    }
}

public static class Channels { public const int Reliable = 0; }

public enum SceneOperation : byte { Normal, LoadAdditive, UnloadAdditive }

public struct ReadyMessage : NetworkMessage { }
public struct NotReadyMessage : NetworkMessage { }
public struct AddPlayerMessage : NetworkMessage { }
public struct TimeSnapshotMessage : NetworkMessage { }
public struct ObjectSpawnStartedMessage : NetworkMessage { }
public struct ObjectSpawnFinishedMessage : NetworkMessage { }
public struct SceneMessage : NetworkMessage { public string sceneName; public SceneOperation sceneOperation; public bool customHandling; }
public struct CommandMessage : NetworkMessage { public uint netId; public byte componentIndex; public ushort functionHash; public ArraySegment<byte> payload; }
public struct RpcMessage : NetworkMessage { public uint netId; public byte componentIndex; public ushort functionHash; public ArraySegment<byte> payload; }
public struct RpcBufferMessage : NetworkMessage { public ArraySegment<byte> payload; }
public struct ChangeOwnerMessage : NetworkMessage { public uint netId; public bool isOwner; public bool isLocalPlayer; }
public struct ObjectDestroyMessage : NetworkMessage { public uint netId; }
public struct ObjectHideMessage : NetworkMessage { public uint netId; }
public struct EntityStateMessage : NetworkMessage { public uint netId; public ArraySegment<byte> payload; }
public struct NetworkPingMessage : NetworkMessage { public double clientTime; }
public struct NetworkPongMessage : NetworkMessage { public double clientTime; }

public struct SpawnMessage : NetworkMessage
{
    public uint netId;
    public bool isLocalPlayer;
    public bool isOwner;
    public ulong sceneId;
    public uint assetId;
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 scale;
    public ArraySegment<byte> payload;
}

/// <summary>A NetworkBehaviour reference as it travels: its object's netId and its index there.</summary>
public struct NetworkBehaviourSyncVar
{
    public uint netId;
    public byte componentIndex;
    public NetworkBehaviourSyncVar(uint netId, int componentIndex) { this.netId = netId; this.componentIndex = (byte)componentIndex; }
}

[AttributeUsage(AttributeTargets.Method)] public sealed class CommandAttribute : Attribute { }
[AttributeUsage(AttributeTargets.Method)] public sealed class ClientRpcAttribute : Attribute { }
[AttributeUsage(AttributeTargets.Method)] public sealed class TargetRpcAttribute : Attribute { }
[AttributeUsage(AttributeTargets.Method)] public sealed class ServerAttribute : Attribute { }
[AttributeUsage(AttributeTargets.Method)] public sealed class ClientAttribute : Attribute { }
[AttributeUsage(AttributeTargets.Field)] public sealed class SyncVarAttribute : Attribute { public string hook; }
/// <summary>Marks a string field as a scene name.</summary>
[AttributeUsage(AttributeTargets.Field)] public sealed class SceneAttribute : Attribute { }

/// <summary>One side's handlers: reads each message with Reader&lt;T&gt; and checks authentication.</summary>
internal sealed class MessageHandlers
{
    private readonly Dictionary<ushort, Action<NetworkConnection, NetworkReader>> map = new Dictionary<ushort, Action<NetworkConnection, NetworkReader>>();
    private readonly string side;

    internal MessageHandlers(string side) { this.side = side; }

    internal void Set<T>(Action<NetworkConnection, T> handler, bool requireAuthentication, bool warnIfTaken) where T : NetworkMessage
    {
        ushort id = NetworkMessages.GetId<T>();
        if (warnIfTaken && map.ContainsKey(id)) Debug.LogWarning($"{side}: replacing the handler for {typeof(T).Name}.");
        map[id] = (conn, reader) =>
        {
            T message = reader.Read<T>();
            if (requireAuthentication && !conn.isAuthenticated)
            {
                Debug.LogWarning($"{side}: {typeof(T).Name} from {conn} before authentication; disconnecting.");
                conn.Disconnect();
            }
            else handler(conn, message);
        };
    }

    internal bool Remove<T>() where T : NetworkMessage => map.Remove(NetworkMessages.GetId<T>());
    internal void Clear() => map.Clear();

    internal void Handle(NetworkConnection conn, byte[] bytes)
    {
        var reader = new NetworkReader(bytes);
        while (reader.Remaining >= 2)
        {
            ushort id = reader.ReadUShort();
            if (!map.TryGetValue(id, out var handler)) { Debug.LogWarning($"{side}: no handler for message id {id}."); return; }
            handler(conn, reader);
        }
    }
}
