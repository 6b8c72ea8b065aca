// Stand-in for Mirror's serialization: NetworkWriter/NetworkReader (little-endian binary), the
// Writer<T>/Reader<T> slots GeneratedNetworkCode fills, and the extension methods it names. Nullable
// values: a bool then the value; strings and byte arrays: length + 1 (0 = null); lists: an int count
// (-1 = null); network objects: their netId, looked up in the spawned objects when read.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using W = Mirror.NetworkWriter;
using R = Mirror.NetworkReader;

namespace Mirror;

public static class Writer<T> { public static Action<W, T> write; }
public static class Reader<T> { public static Func<R, T> read; }

public class NetworkWriter
{
    private byte[] buffer = new byte[64];

    public int Position { get; set; }

    internal Span<byte> Take(int count)
    {
        if (Position + count > buffer.Length) Array.Resize(ref buffer, Math.Max(buffer.Length * 2, Position + count));
        Position += count;
        return new Span<byte>(buffer, Position - count, count);
    }

    public void WriteBytes(byte[] data, int offset, int count) => new ReadOnlySpan<byte>(data, offset, count).CopyTo(Take(count));
    public byte[] ToArray() => new ReadOnlySpan<byte>(buffer, 0, Position).ToArray();

    /// <summary>Writes value through Writer&lt;T&gt;.write (throws when that slot is empty).</summary>
    public void Write<T>(T value) => (Writer<T>.write ?? throw Empty(typeof(T), "Writer<T>.write"))(this, value);

    /// <summary>
    /// Write&lt;T&gt; and Read&lt;T&gt; throw this exception when a slot is empty. Mirror logs an
    /// error instead, and its Read&lt;T&gt; then returns default.
    /// </summary>
    internal static Exception Empty(Type t, string slot) =>
        new InvalidOperationException($"No serializer for {t}: {slot} is empty (GeneratedNetworkCode.InitReadWriters fills the slots).");
}

public class NetworkReader
{
    private readonly ArraySegment<byte> data;

    public NetworkReader(byte[] bytes) : this(new ArraySegment<byte>(bytes)) { }
    public NetworkReader(ArraySegment<byte> segment) { data = segment; }

    public int Position { get; set; }
    public int Remaining => data.Count - Position;

    internal ReadOnlySpan<byte> Take(int count)
    {
        if (count < 0 || count > Remaining) throw new EndOfStreamException($"NetworkReader: {count} bytes wanted at {Position} of {data.Count}.");
        Position += count;
        return new ReadOnlySpan<byte>(data.Array, data.Offset + Position - count, count);
    }

    /// <summary>Reads a value through Reader&lt;T&gt;.read (throws when that slot is empty).</summary>
    public T Read<T>() => (Reader<T>.read ?? throw W.Empty(typeof(T), "Reader<T>.read"))(this);
}

public static class NetworkWriterExtensions
{
    private static void N<T>(W w, T? v, Action<W, T> write) where T : struct { w.WriteBool(v.HasValue); if (v.HasValue) write(w, v.Value); }

    public static void WriteByte(this W w, byte v) => w.Take(1)[0] = v;
    public static void WriteByteNullable(this W w, byte? v) => N(w, v, WriteByte);
    public static void WriteSByte(this W w, sbyte v) => w.WriteByte((byte)v);
    public static void WriteSByteNullable(this W w, sbyte? v) => N(w, v, WriteSByte);
    public static void WriteChar(this W w, char v) => w.WriteUShort(v);
    public static void WriteCharNullable(this W w, char? v) => N(w, v, WriteChar);
    public static void WriteBool(this W w, bool v) => w.WriteByte((byte)(v ? 1 : 0));
    public static void WriteBoolNullable(this W w, bool? v) => N(w, v, WriteBool);
    public static void WriteShort(this W w, short v) => BinaryPrimitives.WriteInt16LittleEndian(w.Take(2), v);
    public static void WriteShortNullable(this W w, short? v) => N(w, v, WriteShort);
    public static void WriteUShort(this W w, ushort v) => BinaryPrimitives.WriteUInt16LittleEndian(w.Take(2), v);
    public static void WriteUShortNullable(this W w, ushort? v) => N(w, v, WriteUShort);
    public static void WriteInt(this W w, int v) => BinaryPrimitives.WriteInt32LittleEndian(w.Take(4), v);
    public static void WriteIntNullable(this W w, int? v) => N(w, v, WriteInt);
    public static void WriteUInt(this W w, uint v) => BinaryPrimitives.WriteUInt32LittleEndian(w.Take(4), v);
    public static void WriteUIntNullable(this W w, uint? v) => N(w, v, WriteUInt);
    public static void WriteLong(this W w, long v) => BinaryPrimitives.WriteInt64LittleEndian(w.Take(8), v);
    public static void WriteLongNullable(this W w, long? v) => N(w, v, WriteLong);
    public static void WriteULong(this W w, ulong v) => BinaryPrimitives.WriteUInt64LittleEndian(w.Take(8), v);
    public static void WriteULongNullable(this W w, ulong? v) => N(w, v, WriteULong);
    public static void WriteFloat(this W w, float v) => BinaryPrimitives.WriteSingleLittleEndian(w.Take(4), v);
    public static void WriteFloatNullable(this W w, float? v) => N(w, v, WriteFloat);
    public static void WriteDouble(this W w, double v) => BinaryPrimitives.WriteDoubleLittleEndian(w.Take(8), v);
    public static void WriteDoubleNullable(this W w, double? v) => N(w, v, WriteDouble);
    public static void WriteDecimal(this W w, decimal v) { foreach (int part in decimal.GetBits(v)) w.WriteInt(part); }
    public static void WriteDecimalNullable(this W w, decimal? v) => N(w, v, WriteDecimal);
    /// <summary>
    /// The size goes out as a uint holding length + 1. Mirror writes a string's size as a ushort
    /// and rejects longer strings, so the two wire formats differ.
    /// </summary>
    public static void WriteString(this W w, string v) => w.WriteBytesAndSize(v == null ? null : Encoding.UTF8.GetBytes(v));

    public static void WriteBytesAndSize(this W w, byte[] v)
    {
        w.WriteUInt(v == null ? 0 : (uint)v.Length + 1);
        if (v != null) w.WriteBytes(v, 0, v.Length);
    }

    public static void WriteBytesAndSizeSegment(this W w, ArraySegment<byte> v)
    {
        w.WriteUInt(v.Array == null ? 0 : (uint)v.Count + 1);
        if (v.Array != null) w.WriteBytes(v.Array, v.Offset, v.Count);
    }

    private static void Floats(W w, params float[] values) { foreach (float f in values) w.WriteFloat(f); }

    public static void WriteVector2(this W w, Vector2 v) => Floats(w, v.x, v.y);
    public static void WriteVector2Nullable(this W w, Vector2? v) => N(w, v, WriteVector2);
    public static void WriteVector3(this W w, Vector3 v) => Floats(w, v.x, v.y, v.z);
    public static void WriteVector3Nullable(this W w, Vector3? v) => N(w, v, WriteVector3);
    public static void WriteVector4(this W w, Vector4 v) => Floats(w, v.x, v.y, v.z, v.w);
    public static void WriteVector4Nullable(this W w, Vector4? v) => N(w, v, WriteVector4);
    public static void WriteVector2Int(this W w, Vector2Int v) { w.WriteInt(v.x); w.WriteInt(v.y); }
    public static void WriteVector2IntNullable(this W w, Vector2Int? v) => N(w, v, WriteVector2Int);
    public static void WriteVector3Int(this W w, Vector3Int v) { w.WriteInt(v.x); w.WriteInt(v.y); w.WriteInt(v.z); }
    public static void WriteVector3IntNullable(this W w, Vector3Int? v) => N(w, v, WriteVector3Int);
    public static void WriteColor(this W w, Color v) => Floats(w, v.r, v.g, v.b, v.a);
    public static void WriteColorNullable(this W w, Color? v) => N(w, v, WriteColor);
    public static void WriteColor32(this W w, Color32 v) => w.WriteBytes(new[] { v.r, v.g, v.b, v.a }, 0, 4);
    public static void WriteColor32Nullable(this W w, Color32? v) => N(w, v, WriteColor32);
    public static void WriteQuaternion(this W w, Quaternion v) => Floats(w, v.x, v.y, v.z, v.w);
    public static void WriteQuaternionNullable(this W w, Quaternion? v) => N(w, v, WriteQuaternion);
    public static void WriteRect(this W w, Rect v) => Floats(w, v.x, v.y, v.width, v.height);
    public static void WriteRectNullable(this W w, Rect? v) => N(w, v, WriteRect);
    public static void WritePlane(this W w, Plane v) => Floats(w, v.normal.x, v.normal.y, v.normal.z, v.distance);
    public static void WritePlaneNullable(this W w, Plane? v) => N(w, v, WritePlane);
    public static void WriteRay(this W w, Ray v) { w.WriteVector3(v.origin); w.WriteVector3(v.direction); }
    public static void WriteRayNullable(this W w, Ray? v) => N(w, v, WriteRay);
    public static void WriteMatrix4x4(this W w, Matrix4x4 m) => Floats(w, m.m00, m.m10, m.m20, m.m30, m.m01, m.m11, m.m21, m.m31,
        m.m02, m.m12, m.m22, m.m32, m.m03, m.m13, m.m23, m.m33);
    public static void WriteMatrix4x4Nullable(this W w, Matrix4x4? v) => N(w, v, WriteMatrix4x4);
    public static void WriteGuid(this W w, Guid v) => w.WriteBytes(v.ToByteArray(), 0, 16);
    public static void WriteGuidNullable(this W w, Guid? v) => N(w, v, WriteGuid);
    /// <summary>
    /// The ticks and kind go out through ToBinary as a long. Mirror sends a DateTime as a double
    /// from ToOADate, so the bytes on the wire differ.
    /// </summary>
    public static void WriteDateTime(this W w, DateTime v) => w.WriteLong(v.ToBinary());
    public static void WriteDateTimeNullable(this W w, DateTime? v) => N(w, v, WriteDateTime);
    public static void WriteUri(this W w, Uri v) => w.WriteString(v?.OriginalString);
    public static void WriteNetworkIdentity(this W w, NetworkIdentity v) => w.WriteUInt(v == null ? 0 : v.netId);

    public static void WriteNetworkBehaviour(this W w, NetworkBehaviour v)
    {
        NetworkIdentity identity = v == null ? null : v.netIdentity;
        w.WriteNetworkIdentity(identity);
        if (identity != null && identity.netId != 0) w.WriteByte((byte)Array.IndexOf(identity.NetworkBehaviours, v));
    }

    public static void WriteTransform(this W w, Transform v) => w.WriteNetworkIdentity(v == null ? null : v.GetComponent<NetworkIdentity>());
    public static void WriteGameObject(this W w, GameObject v) => w.WriteNetworkIdentity(v == null ? null : v.GetComponent<NetworkIdentity>());

    public static void WriteTexture2D(this W w, Texture2D v)
    {
        w.WriteBool(v != null);
        if (v == null) return;
        w.WriteInt(v.width);
        w.WriteInt(v.height);
        Color32[] pixels = v.GetPixels32();
        w.WriteInt(pixels.Length);
        foreach (Color32 c in pixels) w.WriteColor32(c);
    }

    public static void WriteSprite(this W w, Sprite v)
    {
        w.WriteBool(v != null);
        if (v == null) return;
        w.WriteTexture2D(v.texture);
        w.WriteRect(v.rect);
        w.WriteVector2(v.pivot);
    }

    public static void WriteList<T>(this W w, List<T> list)
    {
        w.WriteInt(list == null ? -1 : list.Count);
        if (list != null) foreach (T item in list) w.Write(item);
    }
}

public static class NetworkReaderExtensions
{
    private static T? N<T>(R r, Func<R, T> read) where T : struct => r.ReadBool() ? read(r) : null;

    public static byte ReadByte(this R r) => r.Take(1)[0];
    public static byte? ReadByteNullable(this R r) => N(r, ReadByte);
    public static sbyte ReadSByte(this R r) => (sbyte)r.ReadByte();
    public static sbyte? ReadSByteNullable(this R r) => N(r, ReadSByte);
    public static char ReadChar(this R r) => (char)r.ReadUShort();
    public static char? ReadCharNullable(this R r) => N(r, ReadChar);
    public static bool ReadBool(this R r) => r.ReadByte() != 0;
    public static bool? ReadBoolNullable(this R r) => N(r, ReadBool);
    public static short ReadShort(this R r) => BinaryPrimitives.ReadInt16LittleEndian(r.Take(2));
    public static short? ReadShortNullable(this R r) => N(r, ReadShort);
    public static ushort ReadUShort(this R r) => BinaryPrimitives.ReadUInt16LittleEndian(r.Take(2));
    public static ushort? ReadUShortNullable(this R r) => N(r, ReadUShort);
    public static int ReadInt(this R r) => BinaryPrimitives.ReadInt32LittleEndian(r.Take(4));
    public static int? ReadIntNullable(this R r) => N(r, ReadInt);
    public static uint ReadUInt(this R r) => BinaryPrimitives.ReadUInt32LittleEndian(r.Take(4));
    public static uint? ReadUIntNullable(this R r) => N(r, ReadUInt);
    public static long ReadLong(this R r) => BinaryPrimitives.ReadInt64LittleEndian(r.Take(8));
    public static long? ReadLongNullable(this R r) => N(r, ReadLong);
    public static ulong ReadULong(this R r) => BinaryPrimitives.ReadUInt64LittleEndian(r.Take(8));
    public static ulong? ReadULongNullable(this R r) => N(r, ReadULong);
    public static float ReadFloat(this R r) => BinaryPrimitives.ReadSingleLittleEndian(r.Take(4));
    public static float? ReadFloatNullable(this R r) => N(r, ReadFloat);
    public static double ReadDouble(this R r) => BinaryPrimitives.ReadDoubleLittleEndian(r.Take(8));
    public static double? ReadDoubleNullable(this R r) => N(r, ReadDouble);
    public static decimal ReadDecimal(this R r) => new decimal(new[] { r.ReadInt(), r.ReadInt(), r.ReadInt(), r.ReadInt() });
    public static decimal? ReadDecimalNullable(this R r) => N(r, ReadDecimal);

    public static string ReadString(this R r)
    {
        byte[] bytes = r.ReadBytesAndSize();
        return bytes == null ? null : Encoding.UTF8.GetString(bytes);
    }

    public static byte[] ReadBytesAndSize(this R r)
    {
        uint size = r.ReadUInt();
        return size == 0 ? null : r.Take(checked((int)(size - 1))).ToArray();
    }

    /// <summary>
    /// The bytes are copied into a new array, and null comes back as a default segment. Mirror's
    /// segment points into the reader's own buffer without copying.
    /// </summary>
    public static ArraySegment<byte> ReadBytesAndSizeSegment(this R r) => r.ReadBytesAndSize() is byte[] b ? new ArraySegment<byte>(b) : default;

    public static Vector2 ReadVector2(this R r) => new Vector2(r.ReadFloat(), r.ReadFloat());
    public static Vector2? ReadVector2Nullable(this R r) => N(r, ReadVector2);
    public static Vector3 ReadVector3(this R r) => new Vector3(r.ReadFloat(), r.ReadFloat(), r.ReadFloat());
    public static Vector3? ReadVector3Nullable(this R r) => N(r, ReadVector3);
    public static Vector4 ReadVector4(this R r) => new Vector4(r.ReadFloat(), r.ReadFloat(), r.ReadFloat(), r.ReadFloat());
    public static Vector4? ReadVector4Nullable(this R r) => N(r, ReadVector4);
    public static Vector2Int ReadVector2Int(this R r) => new Vector2Int(r.ReadInt(), r.ReadInt());
    public static Vector2Int? ReadVector2IntNullable(this R r) => N(r, ReadVector2Int);
    public static Vector3Int ReadVector3Int(this R r) => new Vector3Int(r.ReadInt(), r.ReadInt(), r.ReadInt());
    public static Vector3Int? ReadVector3IntNullable(this R r) => N(r, ReadVector3Int);
    public static Color ReadColor(this R r) => new Color { r = r.ReadFloat(), g = r.ReadFloat(), b = r.ReadFloat(), a = r.ReadFloat() };
    public static Color? ReadColorNullable(this R r) => N(r, ReadColor);
    public static Color32 ReadColor32(this R r) => new Color32 { r = r.ReadByte(), g = r.ReadByte(), b = r.ReadByte(), a = r.ReadByte() };
    public static Color32? ReadColor32Nullable(this R r) => N(r, ReadColor32);
    public static Quaternion ReadQuaternion(this R r) => new Quaternion(r.ReadFloat(), r.ReadFloat(), r.ReadFloat(), r.ReadFloat());
    public static Quaternion? ReadQuaternionNullable(this R r) => N(r, ReadQuaternion);
    public static Rect ReadRect(this R r) => new Rect(r.ReadFloat(), r.ReadFloat(), r.ReadFloat(), r.ReadFloat());
    public static Rect? ReadRectNullable(this R r) => N(r, ReadRect);
    public static Plane ReadPlane(this R r) => new Plane(r.ReadVector3(), r.ReadFloat());
    public static Plane? ReadPlaneNullable(this R r) => N(r, ReadPlane);
    public static Ray ReadRay(this R r) => new Ray(r.ReadVector3(), r.ReadVector3());
    public static Ray? ReadRayNullable(this R r) => N(r, ReadRay);
    public static Matrix4x4 ReadMatrix4x4(this R r) => new Matrix4x4
    {
        m00 = r.ReadFloat(), m10 = r.ReadFloat(), m20 = r.ReadFloat(), m30 = r.ReadFloat(), m01 = r.ReadFloat(), m11 = r.ReadFloat(),
        m21 = r.ReadFloat(), m31 = r.ReadFloat(), m02 = r.ReadFloat(), m12 = r.ReadFloat(), m22 = r.ReadFloat(), m32 = r.ReadFloat(),
        m03 = r.ReadFloat(), m13 = r.ReadFloat(), m23 = r.ReadFloat(), m33 = r.ReadFloat(),
    };
    public static Matrix4x4? ReadMatrix4x4Nullable(this R r) => N(r, ReadMatrix4x4);
    public static Guid ReadGuid(this R r) => new Guid(r.Take(16));
    public static Guid? ReadGuidNullable(this R r) => N(r, ReadGuid);
    public static DateTime ReadDateTime(this R r) => DateTime.FromBinary(r.ReadLong());
    public static DateTime? ReadDateTimeNullable(this R r) => N(r, ReadDateTime);
    public static Uri ReadUri(this R r) => r.ReadString() is string s && s.Length > 0 ? new Uri(s) : null;

    /// <summary>The spawned object with that netId (the server's when it runs, else the client's), or null.</summary>
    public static NetworkIdentity ReadNetworkIdentity(this R r) => Find(r.ReadUInt());

    public static NetworkBehaviour ReadNetworkBehaviour(this R r)
    {
        NetworkBehaviourSyncVar v = r.ReadNetworkBehaviourSyncVar();
        NetworkBehaviour[] behaviours = Find(v.netId)?.NetworkBehaviours;
        return behaviours != null && v.componentIndex < behaviours.Length ? behaviours[v.componentIndex] : null;
    }

    public static NetworkBehaviourSyncVar ReadNetworkBehaviourSyncVar(this R r)
    {
        uint netId = r.ReadUInt();
        return new NetworkBehaviourSyncVar(netId, netId == 0 ? 0 : r.ReadByte());
    }

    public static Transform ReadTransform(this R r) => r.ReadNetworkIdentity()?.transform;
    public static GameObject ReadGameObject(this R r) => r.ReadNetworkIdentity()?.gameObject;

    public static Texture2D ReadTexture2D(this R r)
    {
        if (!r.ReadBool()) return null;
        var texture = new Texture2D(r.ReadInt(), r.ReadInt());
        var pixels = new Color32[r.ReadInt()];
        for (int i = 0; i < pixels.Length; i++) pixels[i] = r.ReadColor32();
        texture.SetPixels32(pixels);
        return texture;
    }

    public static Sprite ReadSprite(this R r) => r.ReadBool() ? Sprite.Create(r.ReadTexture2D(), r.ReadRect(), r.ReadVector2()) : null;

    public static List<T> ReadList<T>(this R r)
    {
        int count = r.ReadInt();
        if (count < 0) return null;
        var list = new List<T>();
        for (int i = 0; i < count; i++) list.Add(r.Read<T>());
        return list;
    }

    private static NetworkIdentity Find(uint netId) =>
        netId != 0 && (NetworkServer.active ? NetworkServer.spawned : NetworkClient.spawned).TryGetValue(netId, out NetworkIdentity i) && i != null ? i : null;
}
