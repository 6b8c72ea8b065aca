/*
 * Registers a serializer for every message and value type the networking layer sends, and defines
 * the read and write pair for each message and custom type it needs. At startup InitReadWriters
 * puts a delegate into the static Writer<T>.write and Reader<T>.read slot for each type. Most
 * slots point at NetworkWriterExtensions and NetworkReaderExtensions; the rest point at the pairs
 * further down. Every pair keeps one rule: the writer emits fields in a fixed order and the reader
 * takes them back in that same order, with no field tags between them, so reordering either side
 * shifts every later field. The discovery request and response types start with a bool presence
 * flag, and enums travel as plain numbers.
 */
using UnityEngine;

namespace Mirror
{    
    // Class with generated read and write functions
    public static class GeneratedNetworkCode
    {
        /// <summary>
        /// Unity runs this before the first scene loads, so the slots are filled before scene
        /// objects start sending or receiving. Writer&lt;T&gt; and Reader&lt;T&gt; are generic
        /// classes, so each closed type such as Writer&lt;int&gt; has its own static field.
        /// Assigning one slot leaves the others alone, and assigning the same T twice keeps only
        /// the last delegate.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void InitReadWriters()
        {
            // Nullable primitives get their own delegates rather than reusing the plain ones,
            // because Writer<byte?> and Writer<byte> are separate static slots. A lookup for byte?
            // finds only what was registered for byte?.
            Writer<byte>.write = NetworkWriterExtensions.WriteByte;
            Writer<byte?>.write = NetworkWriterExtensions.WriteByteNullable;
            Writer<sbyte>.write = NetworkWriterExtensions.WriteSByte;
            Writer<sbyte?>.write = NetworkWriterExtensions.WriteSByteNullable;
            Writer<char>.write = NetworkWriterExtensions.WriteChar;
            Writer<char?>.write = NetworkWriterExtensions.WriteCharNullable;
            Writer<bool>.write = NetworkWriterExtensions.WriteBool;
            Writer<bool?>.write = NetworkWriterExtensions.WriteBoolNullable;
            Writer<short>.write = NetworkWriterExtensions.WriteShort;
            Writer<short?>.write = NetworkWriterExtensions.WriteShortNullable;
            Writer<ushort>.write = NetworkWriterExtensions.WriteUShort;
            Writer<ushort?>.write = NetworkWriterExtensions.WriteUShortNullable;
            Writer<int>.write = NetworkWriterExtensions.WriteInt;
            Writer<int?>.write = NetworkWriterExtensions.WriteIntNullable;
            Writer<uint>.write = NetworkWriterExtensions.WriteUInt;
            Writer<uint?>.write = NetworkWriterExtensions.WriteUIntNullable;
            Writer<long>.write = NetworkWriterExtensions.WriteLong;
            Writer<long?>.write = NetworkWriterExtensions.WriteLongNullable;
            Writer<ulong>.write = NetworkWriterExtensions.WriteULong;
            Writer<ulong?>.write = NetworkWriterExtensions.WriteULongNullable;
            Writer<float>.write = NetworkWriterExtensions.WriteFloat;
            Writer<float?>.write = NetworkWriterExtensions.WriteFloatNullable;
            Writer<double>.write = NetworkWriterExtensions.WriteDouble;
            Writer<double?>.write = NetworkWriterExtensions.WriteDoubleNullable;
            Writer<decimal>.write = NetworkWriterExtensions.WriteDecimal;
            Writer<decimal?>.write = NetworkWriterExtensions.WriteDecimalNullable;
            Writer<string>.write = NetworkWriterExtensions.WriteString;
            // Both an ArraySegment<byte> and a byte[] writer are registered. The message payload
            // fields below use the segment form, while the auth salt uses the array form, so each
            // type's slot must stay tied to the matching extension method.
            Writer<System.ArraySegment<byte>>.write = NetworkWriterExtensions.WriteBytesAndSizeSegment;
            Writer<byte[]>.write = NetworkWriterExtensions.WriteBytesAndSize;
            Writer<UnityEngine.Vector2>.write = NetworkWriterExtensions.WriteVector2;
            Writer<UnityEngine.Vector2?>.write = NetworkWriterExtensions.WriteVector2Nullable;
            Writer<UnityEngine.Vector3>.write = NetworkWriterExtensions.WriteVector3;
            Writer<UnityEngine.Vector3?>.write = NetworkWriterExtensions.WriteVector3Nullable;
            Writer<UnityEngine.Vector4>.write = NetworkWriterExtensions.WriteVector4;
            Writer<UnityEngine.Vector4?>.write = NetworkWriterExtensions.WriteVector4Nullable;
            Writer<UnityEngine.Vector2Int>.write = NetworkWriterExtensions.WriteVector2Int;
            Writer<UnityEngine.Vector2Int?>.write = NetworkWriterExtensions.WriteVector2IntNullable;
            Writer<UnityEngine.Vector3Int>.write = NetworkWriterExtensions.WriteVector3Int;
            Writer<UnityEngine.Vector3Int?>.write = NetworkWriterExtensions.WriteVector3IntNullable;
            Writer<UnityEngine.Color>.write = NetworkWriterExtensions.WriteColor;
            Writer<UnityEngine.Color?>.write = NetworkWriterExtensions.WriteColorNullable;
            Writer<UnityEngine.Color32>.write = NetworkWriterExtensions.WriteColor32;
            Writer<UnityEngine.Color32?>.write = NetworkWriterExtensions.WriteColor32Nullable;
            Writer<UnityEngine.Quaternion>.write = NetworkWriterExtensions.WriteQuaternion;
            Writer<UnityEngine.Quaternion?>.write = NetworkWriterExtensions.WriteQuaternionNullable;
            Writer<UnityEngine.Rect>.write = NetworkWriterExtensions.WriteRect;
            Writer<UnityEngine.Rect?>.write = NetworkWriterExtensions.WriteRectNullable;
            Writer<UnityEngine.Plane>.write = NetworkWriterExtensions.WritePlane;
            Writer<UnityEngine.Plane?>.write = NetworkWriterExtensions.WritePlaneNullable;
            Writer<UnityEngine.Ray>.write = NetworkWriterExtensions.WriteRay;
            Writer<UnityEngine.Ray?>.write = NetworkWriterExtensions.WriteRayNullable;
            Writer<UnityEngine.Matrix4x4>.write = NetworkWriterExtensions.WriteMatrix4x4;
            Writer<UnityEngine.Matrix4x4?>.write = NetworkWriterExtensions.WriteMatrix4x4Nullable;
            Writer<System.Guid>.write = NetworkWriterExtensions.WriteGuid;
            Writer<System.Guid?>.write = NetworkWriterExtensions.WriteGuidNullable;
            // Engine object references such as NetworkIdentity, Transform and GameObject are
            // routed through the same extension classes as the primitives. Only the delegate is
            // chosen here, so how such a reference is encoded is decided entirely in those
            // extension methods.
            Writer<Mirror.NetworkIdentity>.write = NetworkWriterExtensions.WriteNetworkIdentity;
            Writer<Mirror.NetworkBehaviour>.write = NetworkWriterExtensions.WriteNetworkBehaviour;
            Writer<UnityEngine.Transform>.write = NetworkWriterExtensions.WriteTransform;
            Writer<UnityEngine.GameObject>.write = NetworkWriterExtensions.WriteGameObject;
            Writer<System.Uri>.write = NetworkWriterExtensions.WriteUri;
            Writer<UnityEngine.Texture2D>.write = NetworkWriterExtensions.WriteTexture2D;
            Writer<UnityEngine.Sprite>.write = NetworkWriterExtensions.WriteSprite;
            Writer<System.DateTime>.write = NetworkWriterExtensions.WriteDateTime;
            Writer<System.DateTime?>.write = NetworkWriterExtensions.WriteDateTimeNullable;
            // From here on most writer slots point at methods of this class. A new message type
            // needs its Write and Read method below and one line in each half of this method, or
            // that direction has no delegate to call.
            Writer<Mirror.TimeSnapshotMessage>.write = WriteTimeSnapshotMessage;
            Writer<Mirror.ReadyMessage>.write = WriteReadyMessage;
            Writer<Mirror.NotReadyMessage>.write = WriteNotReadyMessage;
            Writer<Mirror.AddPlayerMessage>.write = WriteAddPlayerMessage;
            Writer<Mirror.SceneMessage>.write = WriteSceneMessage;
            Writer<Mirror.SceneOperation>.write = WriteSceneOperation;
            Writer<Mirror.CommandMessage>.write = WriteCommandMessage;
            Writer<Mirror.RpcMessage>.write = WriteRpcMessage;
            Writer<Mirror.RpcBufferMessage>.write = WriteRpcBufferMessage;
            Writer<Mirror.SpawnMessage>.write = WriteSpawnMessage;
            Writer<Mirror.ChangeOwnerMessage>.write = WriteChangeOwnerMessage;
            Writer<Mirror.ObjectSpawnStartedMessage>.write = WriteObjectSpawnStartedMessage;
            Writer<Mirror.ObjectSpawnFinishedMessage>.write = WriteObjectSpawnFinishedMessage;
            Writer<Mirror.ObjectDestroyMessage>.write = WriteObjectDestroyMessage;
            Writer<Mirror.ObjectHideMessage>.write = WriteObjectHideMessage;
            Writer<Mirror.EntityStateMessage>.write = WriteEntityStateMessage;
            Writer<Mirror.NetworkPingMessage>.write = WriteNetworkPingMessage;
            Writer<Mirror.NetworkPongMessage>.write = WriteNetworkPongMessage;
            // The lobby signal is the one custom type whose writer and reader live in
            // LobbyMessageSignalReaderWriter instead of this class, so its byte layout is defined
            // and changed there.
            Writer<Evlemex.OpenCoop.Signal.LobbyMessageSentSignal>.write = Evlemex.OpenCoop.LobbyMessageSignalReaderWriter.WriteLobbyMessageSignal;
            Writer<Evlemex.OpenCoop.MirrorAsset.BaseEvlemexDiscoveryRequest>.write = WriteBaseEvlemexDiscoveryRequest;
            // List<int> gets its own slot because the discovery request and response types carry
            // an ints list. WriteListOfInt, defined below, forwards to the library's generic
            // WriteList<int>.
            Writer<System.Collections.Generic.List<int>>.write = WriteListOfInt;
            Writer<Evlemex.OpenCoop.MirrorAsset.BaseEvlemexDiscoveryResponse>.write = WriteBaseEvlemexDiscoveryResponse;
            Writer<Evlemex.OpenCoop.MirrorAsset.EvlemexNetworkAuthenticator.AuthRequestMessage>.write = WriteAuthRequestMessage;
            Writer<Evlemex.OpenCoop.MirrorAsset.EvlemexDiscoveryRequest_OccupyMars>.write = WriteEvlemexDiscoveryRequest_OccupyMars;
            // The two enum types are registered as well, so they can be written on their own and
            // not only as fields of the discovery types that embed them.
            Writer<Evlemex.OpenCoop.Keys.Keys.OccupyMars.WeatherType>.write = WriteWeatherType;
            Writer<Evlemex.OpenCoop.Keys.Keys.OccupyMars.TechTreeType>.write = WriteTechTreeType;
            Writer<Evlemex.OpenCoop.MirrorAsset.EvlemexDiscoveryResponse_OccupyMars>.write = WriteEvlemexDiscoveryResponse_OccupyMars;
            Writer<Evlemex.OpenCoop.MirrorAsset.EvlemexNetworkAuthenticator.AuthResponseMessage>.write = WriteAuthResponseMessage;

            // The reader half lists the same types in nearly the same order as the writer half. A
            // round trip needs both slots for a type, because one peer decodes with Reader<T>.read
            // what the other encoded with Writer<T>.write.
            Reader<byte>.read = NetworkReaderExtensions.ReadByte;
            Reader<byte?>.read = NetworkReaderExtensions.ReadByteNullable;
            Reader<sbyte>.read = NetworkReaderExtensions.ReadSByte;
            Reader<sbyte?>.read = NetworkReaderExtensions.ReadSByteNullable;
            Reader<char>.read = NetworkReaderExtensions.ReadChar;
            Reader<char?>.read = NetworkReaderExtensions.ReadCharNullable;
            Reader<bool>.read = NetworkReaderExtensions.ReadBool;
            Reader<bool?>.read = NetworkReaderExtensions.ReadBoolNullable;
            Reader<short>.read = NetworkReaderExtensions.ReadShort;
            Reader<short?>.read = NetworkReaderExtensions.ReadShortNullable;
            Reader<ushort>.read = NetworkReaderExtensions.ReadUShort;
            Reader<ushort?>.read = NetworkReaderExtensions.ReadUShortNullable;
            Reader<int>.read = NetworkReaderExtensions.ReadInt;
            Reader<int?>.read = NetworkReaderExtensions.ReadIntNullable;
            Reader<uint>.read = NetworkReaderExtensions.ReadUInt;
            Reader<uint?>.read = NetworkReaderExtensions.ReadUIntNullable;
            Reader<long>.read = NetworkReaderExtensions.ReadLong;
            Reader<long?>.read = NetworkReaderExtensions.ReadLongNullable;
            Reader<ulong>.read = NetworkReaderExtensions.ReadULong;
            Reader<ulong?>.read = NetworkReaderExtensions.ReadULongNullable;
            Reader<float>.read = NetworkReaderExtensions.ReadFloat;
            Reader<float?>.read = NetworkReaderExtensions.ReadFloatNullable;
            Reader<double>.read = NetworkReaderExtensions.ReadDouble;
            Reader<double?>.read = NetworkReaderExtensions.ReadDoubleNullable;
            Reader<decimal>.read = NetworkReaderExtensions.ReadDecimal;
            Reader<decimal?>.read = NetworkReaderExtensions.ReadDecimalNullable;
            Reader<string>.read = NetworkReaderExtensions.ReadString;
            Reader<byte[]>.read = NetworkReaderExtensions.ReadBytesAndSize;
            Reader<System.ArraySegment<byte>>.read = NetworkReaderExtensions.ReadBytesAndSizeSegment;
            Reader<UnityEngine.Vector2>.read = NetworkReaderExtensions.ReadVector2;
            Reader<UnityEngine.Vector2?>.read = NetworkReaderExtensions.ReadVector2Nullable;
            Reader<UnityEngine.Vector3>.read = NetworkReaderExtensions.ReadVector3;
            Reader<UnityEngine.Vector3?>.read = NetworkReaderExtensions.ReadVector3Nullable;
            Reader<UnityEngine.Vector4>.read = NetworkReaderExtensions.ReadVector4;
            Reader<UnityEngine.Vector4?>.read = NetworkReaderExtensions.ReadVector4Nullable;
            Reader<UnityEngine.Vector2Int>.read = NetworkReaderExtensions.ReadVector2Int;
            Reader<UnityEngine.Vector2Int?>.read = NetworkReaderExtensions.ReadVector2IntNullable;
            Reader<UnityEngine.Vector3Int>.read = NetworkReaderExtensions.ReadVector3Int;
            Reader<UnityEngine.Vector3Int?>.read = NetworkReaderExtensions.ReadVector3IntNullable;
            Reader<UnityEngine.Color>.read = NetworkReaderExtensions.ReadColor;
            Reader<UnityEngine.Color?>.read = NetworkReaderExtensions.ReadColorNullable;
            Reader<UnityEngine.Color32>.read = NetworkReaderExtensions.ReadColor32;
            Reader<UnityEngine.Color32?>.read = NetworkReaderExtensions.ReadColor32Nullable;
            Reader<UnityEngine.Quaternion>.read = NetworkReaderExtensions.ReadQuaternion;
            Reader<UnityEngine.Quaternion?>.read = NetworkReaderExtensions.ReadQuaternionNullable;
            Reader<UnityEngine.Rect>.read = NetworkReaderExtensions.ReadRect;
            Reader<UnityEngine.Rect?>.read = NetworkReaderExtensions.ReadRectNullable;
            Reader<UnityEngine.Plane>.read = NetworkReaderExtensions.ReadPlane;
            Reader<UnityEngine.Plane?>.read = NetworkReaderExtensions.ReadPlaneNullable;
            Reader<UnityEngine.Ray>.read = NetworkReaderExtensions.ReadRay;
            Reader<UnityEngine.Ray?>.read = NetworkReaderExtensions.ReadRayNullable;
            Reader<UnityEngine.Matrix4x4>.read = NetworkReaderExtensions.ReadMatrix4x4;
            Reader<UnityEngine.Matrix4x4?>.read = NetworkReaderExtensions.ReadMatrix4x4Nullable;
            Reader<System.Guid>.read = NetworkReaderExtensions.ReadGuid;
            Reader<System.Guid?>.read = NetworkReaderExtensions.ReadGuidNullable;
            Reader<Mirror.NetworkIdentity>.read = NetworkReaderExtensions.ReadNetworkIdentity;
            Reader<Mirror.NetworkBehaviour>.read = NetworkReaderExtensions.ReadNetworkBehaviour;
            Reader<Mirror.NetworkBehaviourSyncVar>.read = NetworkReaderExtensions.ReadNetworkBehaviourSyncVar;
            Reader<UnityEngine.Transform>.read = NetworkReaderExtensions.ReadTransform;
            Reader<UnityEngine.GameObject>.read = NetworkReaderExtensions.ReadGameObject;
            Reader<System.Uri>.read = NetworkReaderExtensions.ReadUri;
            Reader<UnityEngine.Texture2D>.read = NetworkReaderExtensions.ReadTexture2D;
            Reader<UnityEngine.Sprite>.read = NetworkReaderExtensions.ReadSprite;
            Reader<System.DateTime>.read = NetworkReaderExtensions.ReadDateTime;
            Reader<System.DateTime?>.read = NetworkReaderExtensions.ReadDateTimeNullable;
            Reader<Mirror.TimeSnapshotMessage>.read = ReadTimeSnapshotMessage;
            Reader<Mirror.ReadyMessage>.read = ReadReadyMessage;
            Reader<Mirror.NotReadyMessage>.read = ReadNotReadyMessage;
            Reader<Mirror.AddPlayerMessage>.read = ReadAddPlayerMessage;
            Reader<Mirror.SceneMessage>.read = ReadSceneMessage;
            Reader<Mirror.SceneOperation>.read = ReadSceneOperation;
            Reader<Mirror.CommandMessage>.read = ReadCommandMessage;
            Reader<Mirror.RpcMessage>.read = ReadRpcMessage;
            Reader<Mirror.RpcBufferMessage>.read = ReadRpcBufferMessage;
            Reader<Mirror.SpawnMessage>.read = ReadSpawnMessage;
            Reader<Mirror.ChangeOwnerMessage>.read = ReadChangeOwnerMessage;
            Reader<Mirror.ObjectSpawnStartedMessage>.read = ReadObjectSpawnStartedMessage;
            Reader<Mirror.ObjectSpawnFinishedMessage>.read = ReadObjectSpawnFinishedMessage;
            Reader<Mirror.ObjectDestroyMessage>.read = ReadObjectDestroyMessage;
            Reader<Mirror.ObjectHideMessage>.read = ReadObjectHideMessage;
            Reader<Mirror.EntityStateMessage>.read = ReadEntityStateMessage;
            Reader<Mirror.NetworkPingMessage>.read = ReadNetworkPingMessage;
            Reader<Mirror.NetworkPongMessage>.read = ReadNetworkPongMessage;
            // Like its writer slot, the lobby signal reader comes from
            // LobbyMessageSignalReaderWriter. Any change to that layout must be made to both of
            // its methods there.
            Reader<Evlemex.OpenCoop.Signal.LobbyMessageSentSignal>.read = Evlemex.OpenCoop.LobbyMessageSignalReaderWriter.ReadLobbyMessageSignal;
            Reader<Evlemex.OpenCoop.MirrorAsset.BaseEvlemexDiscoveryRequest>.read = ReadBaseEvlemexDiscoveryRequest;
            Reader<System.Collections.Generic.List<int>>.read = ReadListOfInt;
            Reader<Evlemex.OpenCoop.MirrorAsset.BaseEvlemexDiscoveryResponse>.read = ReadBaseEvlemexDiscoveryResponse;
            Reader<Evlemex.OpenCoop.MirrorAsset.EvlemexNetworkAuthenticator.AuthRequestMessage>.read = ReadAuthRequestMessage;
            Reader<Evlemex.OpenCoop.MirrorAsset.EvlemexDiscoveryRequest_OccupyMars>.read = ReadEvlemexDiscoveryRequest_OccupyMars;
            Reader<Evlemex.OpenCoop.Keys.Keys.OccupyMars.WeatherType>.read = ReadWeatherType;
            Reader<Evlemex.OpenCoop.Keys.Keys.OccupyMars.TechTreeType>.read = ReadTechTreeType;
            Reader<Evlemex.OpenCoop.MirrorAsset.EvlemexDiscoveryResponse_OccupyMars>.read = ReadEvlemexDiscoveryResponse_OccupyMars;
            Reader<Evlemex.OpenCoop.MirrorAsset.EvlemexNetworkAuthenticator.AuthResponseMessage>.read = ReadAuthResponseMessage;
        }

        /// <summary>
        /// Empty message: its writer emits no bytes, so the reader consumes nothing and returns a
        /// new instance with default field values. A field added to TimeSnapshotMessage would
        /// arrive at its default until both methods are extended.
        /// </summary>
        public static Mirror.TimeSnapshotMessage ReadTimeSnapshotMessage(this Mirror.NetworkReader reader)
        {
            return new Mirror.TimeSnapshotMessage();
        }

        /// <summary>
        /// Writes nothing. The value is ignored because this message type has no field to encode.
        /// </summary>
        public static void WriteTimeSnapshotMessage(this Mirror.NetworkWriter writer, Mirror.TimeSnapshotMessage value)
        {
        }

        /// <summary>
        /// Same zero-byte pattern as TimeSnapshotMessage. Nothing is read and a default instance is
        /// returned.
        /// </summary>
        public static Mirror.ReadyMessage ReadReadyMessage(this Mirror.NetworkReader reader)
        {
            return new Mirror.ReadyMessage();
        }

        public static void WriteReadyMessage(this Mirror.NetworkWriter writer, Mirror.ReadyMessage value)
        {
        }

        /// <summary>
        /// Zero-byte message. Its reader and writer must stay empty together, or the reader would
        /// consume bytes the writer never sent.
        /// </summary>
        public static Mirror.NotReadyMessage ReadNotReadyMessage(this Mirror.NetworkReader reader)
        {
            return new Mirror.NotReadyMessage();
        }

        public static void WriteNotReadyMessage(this Mirror.NetworkWriter writer, Mirror.NotReadyMessage value)
        {
        }

        /// <summary>
        /// Zero-byte message, decoded as a default instance.
        /// </summary>
        public static Mirror.AddPlayerMessage ReadAddPlayerMessage(this Mirror.NetworkReader reader)
        {
            return new Mirror.AddPlayerMessage();
        }

        public static void WriteAddPlayerMessage(this Mirror.NetworkWriter writer, Mirror.AddPlayerMessage value)
        {
        }

        public static Mirror.SceneMessage ReadSceneMessage(this Mirror.NetworkReader reader)
        {
            // Object initializers run their assignments top to bottom, so the reader takes
            // sceneName first, then the operation byte, then customHandling. This matches
            // WriteSceneMessage step for step.
            return new Mirror.SceneMessage
            {
                sceneName = reader.ReadString(),
                sceneOperation = reader.ReadSceneOperation(),
                customHandling = reader.ReadBool()
            };
        }

        /// <summary>
        /// The byte goes straight into the enum cast. C# does not check enum casts, so a byte with
        /// no named SceneOperation member still comes through as that number. Code that switches on
        /// the value needs a path for unnamed values.
        /// </summary>
        public static Mirror.SceneOperation ReadSceneOperation(this Mirror.NetworkReader reader)
        {
            return (Mirror.SceneOperation)reader.ReadByte();
        }

        /// <summary>
        /// Field order here fixes the wire layout. Swapping any two writes would make
        /// ReadSceneMessage read a string where it expects a bool, or the reverse.
        /// </summary>
        public static void WriteSceneMessage(this Mirror.NetworkWriter writer, Mirror.SceneMessage value)
        {
            writer.WriteString(value.sceneName);
            writer.WriteSceneOperation(value.sceneOperation);
            writer.WriteBool(value.customHandling);
        }

        /// <summary>
        /// The cast keeps only the low 8 bits, because C# casts are unchecked by default. An
        /// operation whose underlying value is above 255, for example 257, would go out as 1.
        /// Values from 0 to 255 round-trip exactly: 2 goes out as byte 2, and ReadSceneOperation
        /// casts it back to 2.
        /// </summary>
        public static void WriteSceneOperation(this Mirror.NetworkWriter writer, Mirror.SceneOperation value)
        {
            writer.WriteByte((byte)value);
        }

        /// <summary>
        /// Command and RPC messages share one layout: netId as a uint, componentIndex as a single
        /// byte (0 to 255), functionHash as a ushort (0 to 65535), then the payload with its size.
        /// The payload is read last, so its size tells the reader how many trailing bytes belong to
        /// it.
        /// </summary>
        public static Mirror.CommandMessage ReadCommandMessage(this Mirror.NetworkReader reader)
        {
            return new Mirror.CommandMessage
            {
                netId = reader.ReadUInt(),
                componentIndex = reader.ReadByte(),
                functionHash = reader.ReadUShort(),
                payload = reader.ReadBytesAndSizeSegment()
            };
        }

        /// <summary>
        /// Same order as ReadCommandMessage. componentIndex and functionHash are already byte and
        /// ushort fields, so these writes do no narrowing.
        /// </summary>
        public static void WriteCommandMessage(this Mirror.NetworkWriter writer, Mirror.CommandMessage value)
        {
            writer.WriteUInt(value.netId);
            writer.WriteByte(value.componentIndex);
            writer.WriteUShort(value.functionHash);
            writer.WriteBytesAndSizeSegment(value.payload);
        }

        /// <summary>
        /// The byte layout is identical to CommandMessage. Nothing in these bytes tells the two
        /// types apart, so the reader that is chosen decides how they are understood.
        /// </summary>
        public static Mirror.RpcMessage ReadRpcMessage(this Mirror.NetworkReader reader)
        {
            return new Mirror.RpcMessage
            {
                netId = reader.ReadUInt(),
                componentIndex = reader.ReadByte(),
                functionHash = reader.ReadUShort(),
                payload = reader.ReadBytesAndSizeSegment()
            };
        }

        /// <summary>
        /// Writes the same four fields as WriteCommandMessage. Any change to one layout must also
        /// be made in its reader, and in the other type too if both are to stay interchangeable.
        /// </summary>
        public static void WriteRpcMessage(this Mirror.NetworkWriter writer, Mirror.RpcMessage value)
        {
            writer.WriteUInt(value.netId);
            writer.WriteByte(value.componentIndex);
            writer.WriteUShort(value.functionHash);
            writer.WriteBytesAndSizeSegment(value.payload);
        }

        /// <summary>
        /// The message holds only a payload segment. Its size comes first on the wire, so an empty
        /// segment still takes up its size field.
        /// </summary>
        public static Mirror.RpcBufferMessage ReadRpcBufferMessage(this Mirror.NetworkReader reader)
        {
            return new Mirror.RpcBufferMessage
            {
                payload = reader.ReadBytesAndSizeSegment()
            };
        }

        /// <summary>
        /// Writes the segment with its size so that ReadRpcBufferMessage knows where the payload
        /// ends.
        /// </summary>
        public static void WriteRpcBufferMessage(this Mirror.NetworkWriter writer, Mirror.RpcBufferMessage value)
        {
            writer.WriteBytesAndSizeSegment(value.payload);
        }

        /// <summary>
        /// Nine fields in a fixed order. Identity comes first (netId, isLocalPlayer, isOwner), then
        /// sceneId as a ulong and assetId as a uint, then position, rotation as a Quaternion, and
        /// scale. The payload comes last, so the fixed fields come before the single size-prefixed
        /// part.
        /// </summary>
        public static Mirror.SpawnMessage ReadSpawnMessage(this Mirror.NetworkReader reader)
        {
            return new Mirror.SpawnMessage
            {
                netId = reader.ReadUInt(),
                isLocalPlayer = reader.ReadBool(),
                isOwner = reader.ReadBool(),
                sceneId = reader.ReadULong(),
                assetId = reader.ReadUInt(),
                position = reader.ReadVector3(),
                rotation = reader.ReadQuaternion(),
                scale = reader.ReadVector3(),
                payload = reader.ReadBytesAndSizeSegment()
            };
        }

        /// <summary>
        /// The two bools go isLocalPlayer then isOwner, which is the opposite of
        /// ChangeOwnerMessage, where isOwner comes first. Code shared between the two layouts has
        /// to keep each order.
        /// </summary>
        public static void WriteSpawnMessage(this Mirror.NetworkWriter writer, Mirror.SpawnMessage value)
        {
            writer.WriteUInt(value.netId);
            writer.WriteBool(value.isLocalPlayer);
            writer.WriteBool(value.isOwner);
            writer.WriteULong(value.sceneId);
            writer.WriteUInt(value.assetId);
            writer.WriteVector3(value.position);
            writer.WriteQuaternion(value.rotation);
            writer.WriteVector3(value.scale);
            writer.WriteBytesAndSizeSegment(value.payload);
        }

        /// <summary>
        /// After netId, isOwner is read before isLocalPlayer, matching WriteChangeOwnerMessage.
        /// Reading them in SpawnMessage order would swap the two flags without any error.
        /// </summary>
        public static Mirror.ChangeOwnerMessage ReadChangeOwnerMessage(this Mirror.NetworkReader reader)
        {
            return new Mirror.ChangeOwnerMessage
            {
                netId = reader.ReadUInt(),
                isOwner = reader.ReadBool(),
                isLocalPlayer = reader.ReadBool()
            };
        }

        /// <summary>
        /// netId, then isOwner, then isLocalPlayer, the order ReadChangeOwnerMessage expects.
        /// </summary>
        public static void WriteChangeOwnerMessage(this Mirror.NetworkWriter writer, Mirror.ChangeOwnerMessage value)
        {
            writer.WriteUInt(value.netId);
            writer.WriteBool(value.isOwner);
            writer.WriteBool(value.isLocalPlayer);
        }

        /// <summary>
        /// Zero-byte message. The reader returns a default instance without advancing.
        /// </summary>
        public static Mirror.ObjectSpawnStartedMessage ReadObjectSpawnStartedMessage(this Mirror.NetworkReader reader)
        {
            return new Mirror.ObjectSpawnStartedMessage();
        }

        /// <summary>
        /// Writes nothing.
        /// </summary>
        public static void WriteObjectSpawnStartedMessage(this Mirror.NetworkWriter writer, Mirror.ObjectSpawnStartedMessage value)
        {
        }

        /// <summary>
        /// Zero-byte message, decoded as a default instance.
        /// </summary>
        public static Mirror.ObjectSpawnFinishedMessage ReadObjectSpawnFinishedMessage(this Mirror.NetworkReader reader)
        {
            return new Mirror.ObjectSpawnFinishedMessage();
        }

        public static void WriteObjectSpawnFinishedMessage(this Mirror.NetworkWriter writer, Mirror.ObjectSpawnFinishedMessage value)
        {
        }

        /// <summary>
        /// Destroy and hide messages both carry only a netId. Their bytes are alike, and only the
        /// reader that is chosen gives them meaning.
        /// </summary>
        public static Mirror.ObjectDestroyMessage ReadObjectDestroyMessage(this Mirror.NetworkReader reader)
        {
            return new Mirror.ObjectDestroyMessage
            {
                netId = reader.ReadUInt()
            };
        }

        /// <summary>
        /// A single uint, read back by ReadObjectDestroyMessage.
        /// </summary>
        public static void WriteObjectDestroyMessage(this Mirror.NetworkWriter writer, Mirror.ObjectDestroyMessage value)
        {
            writer.WriteUInt(value.netId);
        }

        /// <summary>
        /// Same single-netId layout as ObjectDestroyMessage.
        /// </summary>
        public static Mirror.ObjectHideMessage ReadObjectHideMessage(this Mirror.NetworkReader reader)
        {
            return new Mirror.ObjectHideMessage
            {
                netId = reader.ReadUInt()
            };
        }

        /// <summary>
        /// Writes only the netId.
        /// </summary>
        public static void WriteObjectHideMessage(this Mirror.NetworkWriter writer, Mirror.ObjectHideMessage value)
        {
            writer.WriteUInt(value.netId);
        }

        /// <summary>
        /// netId first, then the payload segment with its size, matching WriteEntityStateMessage.
        /// </summary>
        public static Mirror.EntityStateMessage ReadEntityStateMessage(this Mirror.NetworkReader reader)
        {
            return new Mirror.EntityStateMessage
            {
                netId = reader.ReadUInt(),
                payload = reader.ReadBytesAndSizeSegment()
            };
        }

        /// <summary>
        /// The payload is written last, after its object's netId.
        /// </summary>
        public static void WriteEntityStateMessage(this Mirror.NetworkWriter writer, Mirror.EntityStateMessage value)
        {
            writer.WriteUInt(value.netId);
            writer.WriteBytesAndSizeSegment(value.payload);
        }

        /// <summary>
        /// Ping and pong both encode one double, clientTime. The value read equals the one written
        /// by the matching writer.
        /// </summary>
        public static Mirror.NetworkPingMessage ReadNetworkPingMessage(this Mirror.NetworkReader reader)
        {
            return new Mirror.NetworkPingMessage
            {
                clientTime = reader.ReadDouble()
            };
        }

        /// <summary>
        /// Writes clientTime as a double, so it keeps full double precision on the wire.
        /// </summary>
        public static void WriteNetworkPingMessage(this Mirror.NetworkWriter writer, Mirror.NetworkPingMessage value)
        {
            writer.WriteDouble(value.clientTime);
        }

        /// <summary>
        /// Same single-double layout as the ping message.
        /// </summary>
        public static Mirror.NetworkPongMessage ReadNetworkPongMessage(this Mirror.NetworkReader reader)
        {
            return new Mirror.NetworkPongMessage
            {
                clientTime = reader.ReadDouble()
            };
        }

        /// <summary>
        /// Writes clientTime with the same layout as the ping writer.
        /// </summary>
        public static void WriteNetworkPongMessage(this Mirror.NetworkWriter writer, Mirror.NetworkPongMessage value)
        {
            writer.WriteDouble(value.clientTime);
        }

        public static Evlemex.OpenCoop.MirrorAsset.BaseEvlemexDiscoveryRequest ReadBaseEvlemexDiscoveryRequest(this Mirror.NetworkReader reader)
        {
            // A leading false flag stands for a null request, and nothing else follows it. The
            // flag must be read before any field, mirroring WriteBaseEvlemexDiscoveryRequest.
            // Reading a field first would misread every request.
            if (!reader.ReadBool())
                return null;


            // After the presence flag, the reader takes PlayerLevel, PlayerDefaultHigh,
            // PlayerDefaultLow and then the ints list. The initializer runs top to bottom, and
            // that order must match the writer.
            return new Evlemex.OpenCoop.MirrorAsset.BaseEvlemexDiscoveryRequest
            {
                PlayerLevel = reader.ReadInt(),
                PlayerDefaultHigh = reader.ReadInt(),
                PlayerDefaultLow = reader.ReadInt(),
                ints = reader.ReadListOfInt(),
            };
        }

        /// <summary>
        /// Gives List&lt;int&gt; a named method for the registration and for the nested calls
        /// above. The count and elements are handled by the library's ReadList&lt;int&gt;.
        /// </summary>
        public static System.Collections.Generic.List<int> ReadListOfInt(this Mirror.NetworkReader reader)
        {
            return reader.ReadList<int>();
        }

        /// <summary>
        /// Example: a null request becomes a single false bool. A request with PlayerLevel 5
        /// becomes true, then 5, then the two default ints, then the list.
        /// </summary>
        public static void WriteBaseEvlemexDiscoveryRequest(this Mirror.NetworkWriter writer, Evlemex.OpenCoop.MirrorAsset.BaseEvlemexDiscoveryRequest value)
        {
            // A null value writes only the false flag and returns, so the reader must stop after
            // reading false. ReadBaseEvlemexDiscoveryRequest does this by returning null.
            if (value == null)
            {
                writer.WriteBool(false);
                return;
            }

            // True means all four fields follow, in exactly this order, matching the initializer
            // in ReadBaseEvlemexDiscoveryRequest.
            writer.WriteBool(true);
            writer.WriteInt(value.PlayerLevel);
            writer.WriteInt(value.PlayerDefaultHigh);
            writer.WriteInt(value.PlayerDefaultLow);
            writer.WriteListOfInt(value.ints);
        }

        /// <summary>
        /// Forwards to the library's generic list writer. Its encoding must match
        /// ReadList&lt;int&gt; on the other side, which ReadListOfInt uses.
        /// </summary>
        public static void WriteListOfInt(this Mirror.NetworkWriter writer, System.Collections.Generic.List<int> value)
        {
            writer.WriteList<int>(value);
        }

        /// <summary>
        /// Uses the same presence flag as the request: false means null and nothing else is read.
        /// </summary>
        public static Evlemex.OpenCoop.MirrorAsset.BaseEvlemexDiscoveryResponse ReadBaseEvlemexDiscoveryResponse(this Mirror.NetworkReader reader)
        {
            if (!reader.ReadBool())
                return null;


            // Reads in the same order WriteBaseEvlemexDiscoveryResponse writes, after the
            // presence flag has been checked.
            return new Evlemex.OpenCoop.MirrorAsset.BaseEvlemexDiscoveryResponse
            {
                uri = reader.ReadUri(),
                serverId = reader.ReadLong(),
                MinJoinLevel = reader.ReadInt(),
                CurrentPlayers = reader.ReadInt(),
                MaxPlayers = reader.ReadInt(),
                authRequestMessage = reader.ReadAuthRequestMessage(),
                ints = reader.ReadListOfInt(),
            };
        }

        /// <summary>
        /// AuthRequestMessage has no presence flag. Its three fields are read straight in place:
        /// the string, the bool, then the salt as a byte array with its size.
        /// </summary>
        public static Evlemex.OpenCoop.MirrorAsset.EvlemexNetworkAuthenticator.AuthRequestMessage ReadAuthRequestMessage(this Mirror.NetworkReader reader)
        {
            return new Evlemex.OpenCoop.MirrorAsset.EvlemexNetworkAuthenticator.AuthRequestMessage
            {
                authPassword = reader.ReadString(),
                usePassword = reader.ReadBool(),
                encryptionSalt = reader.ReadBytesAndSize()
            };
        }

        /// <summary>
        /// Null handling matches the request writer: a lone false bool, then return.
        /// </summary>
        public static void WriteBaseEvlemexDiscoveryResponse(this Mirror.NetworkWriter writer, Evlemex.OpenCoop.MirrorAsset.BaseEvlemexDiscoveryResponse value)
        {
            if (value == null)
            {
                writer.WriteBool(false);
                return;
            }

            // After the true flag, the fields follow in the order
            // ReadBaseEvlemexDiscoveryResponse's initializer reads them.
            writer.WriteBool(true);
            writer.WriteUri(value.uri);
            writer.WriteLong(value.serverId);
            writer.WriteInt(value.MinJoinLevel);
            writer.WriteInt(value.CurrentPlayers);
            writer.WriteInt(value.MaxPlayers);
            // value.authRequestMessage must not be null. WriteAuthRequestMessage reads
            // value.authPassword right away, which throws NullReferenceException on a null
            // reference after the earlier fields are already in the writer.
            writer.WriteAuthRequestMessage(value.authRequestMessage);
            writer.WriteListOfInt(value.ints);
        }

        /// <summary>
        /// Writes the string, then the bool, then the salt through the byte[] writer, not the
        /// ArraySegment form used by payloads. ReadAuthRequestMessage reads it back with
        /// ReadBytesAndSize.
        /// </summary>
        public static void WriteAuthRequestMessage(this Mirror.NetworkWriter writer, Evlemex.OpenCoop.MirrorAsset.EvlemexNetworkAuthenticator.AuthRequestMessage value)
        {
            writer.WriteString(value.authPassword);
            writer.WriteBool(value.usePassword);
            writer.WriteBytesAndSize(value.encryptionSalt);
        }

        public static Evlemex.OpenCoop.MirrorAsset.EvlemexDiscoveryRequest_OccupyMars ReadEvlemexDiscoveryRequest_OccupyMars(this Mirror.NetworkReader reader)
        {
            if (!reader.ReadBool())
                return null;


            // Same layout rule as the OccupyMars response: the two enums come before the base
            // request fields. This payload therefore cannot be parsed as a
            // BaseEvlemexDiscoveryRequest, and sender and receiver must use the same type.
            return new Evlemex.OpenCoop.MirrorAsset.EvlemexDiscoveryRequest_OccupyMars
            {
                WeatherType = reader.ReadWeatherType(),
                TechTreeType = reader.ReadTechTreeType(),
                PlayerLevel = reader.ReadInt(),
                PlayerDefaultHigh = reader.ReadInt(),
                PlayerDefaultLow = reader.ReadInt(),
                ints = reader.ReadListOfInt(),
            };
        }

        /// <summary>
        /// Read as an int and cast to the enum. The cast does no range check, so an int with no
        /// named WeatherType member comes through as that raw number.
        /// </summary>
        public static Evlemex.OpenCoop.Keys.Keys.OccupyMars.WeatherType ReadWeatherType(this Mirror.NetworkReader reader)
        {
            return (Evlemex.OpenCoop.Keys.Keys.OccupyMars.WeatherType)reader.ReadInt();
        }

        /// <summary>
        /// Same int-based decoding as ReadWeatherType, and likewise with no check against named
        /// members.
        /// </summary>
        public static Evlemex.OpenCoop.Keys.Keys.OccupyMars.TechTreeType ReadTechTreeType(this Mirror.NetworkReader reader)
        {
            return (Evlemex.OpenCoop.Keys.Keys.OccupyMars.TechTreeType)reader.ReadInt();
        }

        /// <summary>
        /// Null handling is the same as the other discovery writers: a lone false bool, then
        /// return.
        /// </summary>
        public static void WriteEvlemexDiscoveryRequest_OccupyMars(this Mirror.NetworkWriter writer, Evlemex.OpenCoop.MirrorAsset.EvlemexDiscoveryRequest_OccupyMars value)
        {
            if (value == null)
            {
                writer.WriteBool(false);
                return;
            }

            writer.WriteBool(true);
            // The enums are written first, ahead of the base request fields, matching
            // ReadEvlemexDiscoveryRequest_OccupyMars.
            writer.WriteWeatherType(value.WeatherType);
            writer.WriteTechTreeType(value.TechTreeType);
            writer.WriteInt(value.PlayerLevel);
            writer.WriteInt(value.PlayerDefaultHigh);
            writer.WriteInt(value.PlayerDefaultLow);
            writer.WriteListOfInt(value.ints);
        }

        /// <summary>
        /// Writes the enum's underlying value as an int. For example, a value of 3 goes out as
        /// WriteInt(3) and ReadWeatherType casts 3 back.
        /// </summary>
        public static void WriteWeatherType(this Mirror.NetworkWriter writer, Evlemex.OpenCoop.Keys.Keys.OccupyMars.WeatherType value)
        {
            writer.WriteInt((int)value);
        }

        /// <summary>
        /// Same int encoding as WriteWeatherType, matching ReadTechTreeType.
        /// </summary>
        public static void WriteTechTreeType(this Mirror.NetworkWriter writer, Evlemex.OpenCoop.Keys.Keys.OccupyMars.TechTreeType value)
        {
            writer.WriteInt((int)value);
        }

        public static Evlemex.OpenCoop.MirrorAsset.EvlemexDiscoveryResponse_OccupyMars ReadEvlemexDiscoveryResponse_OccupyMars(this Mirror.NetworkReader reader)
        {
            // A false flag means null, and no enum or field is read after it.
            if (!reader.ReadBool())
                return null;


            // Weather and tech tree come first and the shared response fields follow. These bytes
            // are therefore not a base response with extra data appended. A peer reading them as
            // BaseEvlemexDiscoveryResponse would take the weather int as the start of the uri, so
            // both ends must agree on the concrete type.
            return new Evlemex.OpenCoop.MirrorAsset.EvlemexDiscoveryResponse_OccupyMars
            {
                WeatherType = reader.ReadWeatherType(),
                TechTreeType = reader.ReadTechTreeType(),
                uri = reader.ReadUri(),
                serverId = reader.ReadLong(),
                MinJoinLevel = reader.ReadInt(),
                CurrentPlayers = reader.ReadInt(),
                MaxPlayers = reader.ReadInt(),
                authRequestMessage = reader.ReadAuthRequestMessage(),
                ints = reader.ReadListOfInt(),
            };
        }

        /// <summary>
        /// Null writes a single false bool and nothing else, as in the other discovery writers.
        /// </summary>
        public static void WriteEvlemexDiscoveryResponse_OccupyMars(this Mirror.NetworkWriter writer, Evlemex.OpenCoop.MirrorAsset.EvlemexDiscoveryResponse_OccupyMars value)
        {
            if (value == null)
            {
                writer.WriteBool(false);
                return;
            }

            writer.WriteBool(true);
            // The enums are written first, then uri, serverId, the three player counts, the inline
            // auth fields and the ints list, matching ReadEvlemexDiscoveryResponse_OccupyMars.
            writer.WriteWeatherType(value.WeatherType);
            writer.WriteTechTreeType(value.TechTreeType);
            writer.WriteUri(value.uri);
            writer.WriteLong(value.serverId);
            writer.WriteInt(value.MinJoinLevel);
            writer.WriteInt(value.CurrentPlayers);
            writer.WriteInt(value.MaxPlayers);
            // As in the base response writer, authRequestMessage must be non-null, because its
            // fields are written inline with no presence flag.
            writer.WriteAuthRequestMessage(value.authRequestMessage);
            writer.WriteListOfInt(value.ints);
        }

        /// <summary>
        /// code is a single byte (0 to 255) followed by the message string, matching
        /// WriteAuthResponseMessage.
        /// </summary>
        public static Evlemex.OpenCoop.MirrorAsset.EvlemexNetworkAuthenticator.AuthResponseMessage ReadAuthResponseMessage(this Mirror.NetworkReader reader)
        {
            return new Evlemex.OpenCoop.MirrorAsset.EvlemexNetworkAuthenticator.AuthResponseMessage
            {
                code = reader.ReadByte(),
                message = reader.ReadString()
            };
        }

        /// <summary>
        /// The byte is written before the string. Reversing the two writes would make
        /// ReadAuthResponseMessage read the start of the string as the code.
        /// </summary>
        public static void WriteAuthResponseMessage(this Mirror.NetworkWriter writer, Evlemex.OpenCoop.MirrorAsset.EvlemexNetworkAuthenticator.AuthResponseMessage value)
        {
            writer.WriteByte(value.code);
            writer.WriteString(value.message);
        }

    }
}
