// Stand-in for Steamworks.NET (SteamAPI, SteamUser, SteamFriends, SteamUtils, CSteamID,
// HAuthTicket, EFriendFlags): "Steam" runs only when the host names a user (SteamAPI.StandInUser,
// from --steam-user); that user's id derives from the name, auth tickets name the user, friends
// exist only when a test adds them, avatars are blank images.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Steamworks
{
    public struct CSteamID : IEquatable<CSteamID>
    {
        public static readonly CSteamID Nil = new CSteamID(0);

        public ulong m_SteamID;

        public CSteamID(ulong id) { m_SteamID = id; }

        /// <summary>Stand-in: the same name always gives the same individual-account id.</summary>
        internal static CSteamID FromName(string name)
        {
            uint hash = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(name)) hash = (hash ^ b) * 16777619;
            return new CSteamID(76561197960265728UL + hash);
        }

        public bool Equals(CSteamID other) => m_SteamID == other.m_SteamID;
        public override bool Equals(object obj) => obj is CSteamID other && Equals(other);
        public override int GetHashCode() => m_SteamID.GetHashCode();
        public override string ToString() => m_SteamID.ToString();
        public static bool operator ==(CSteamID a, CSteamID b) => a.m_SteamID == b.m_SteamID;
        public static bool operator !=(CSteamID a, CSteamID b) => a.m_SteamID != b.m_SteamID;
    }

    public struct HAuthTicket
    {
        public static readonly HAuthTicket Invalid = new HAuthTicket(0);

        public uint m_HAuthTicket;

        public HAuthTicket(uint value) { m_HAuthTicket = value; }

        public override bool Equals(object obj) => obj is HAuthTicket other && other.m_HAuthTicket == m_HAuthTicket;
        public override int GetHashCode() => m_HAuthTicket.GetHashCode();
        public static bool operator ==(HAuthTicket a, HAuthTicket b) => a.m_HAuthTicket == b.m_HAuthTicket;
        public static bool operator !=(HAuthTicket a, HAuthTicket b) => a.m_HAuthTicket != b.m_HAuthTicket;
    }

    [Flags]
    public enum EFriendFlags { k_EFriendFlagAll = 0xFFFF }

    public static class SteamAPI
    {
        /// <summary>Stand-in setting: the Steam user running this program, or null when Steam is not running.</summary>
        public static string StandInUser;

        internal static bool Initialized;

        /// <summary>Stand-in: Steam shut down, StandInUser null, no tickets, friends or images.</summary>
        public static void Reset()
        {
            StandInUser = null;
            Initialized = false;
            SteamUser.Reset();
            SteamFriends.Reset();
            SteamUtils.Reset();
        }

        public static bool IsSteamRunning() => !string.IsNullOrEmpty(StandInUser);

        public static bool Init() => Initialized = IsSteamRunning();

        internal static void Require(string call)
        {
            if (!Initialized) throw new InvalidOperationException($"Steamworks {call}: SteamAPI.Init has not succeeded");
        }
    }

    public static class SteamUser
    {
        private static readonly byte[] Magic = Encoding.ASCII.GetBytes("OCST");
        private static readonly Dictionary<uint, string> tickets = new Dictionary<uint, string>();
        private static uint lastTicket;

        internal static void Reset()
        {
            tickets.Clear();
            lastTicket = 0;
        }

        /// <summary>Writes a ticket naming the user into pTicket; Invalid with pcbTicket 0 when it does not fit.</summary>
        public static HAuthTicket GetAuthSessionTicket(byte[] pTicket, int cbMaxTicket, out uint pcbTicket)
        {
            SteamAPI.Require("GetAuthSessionTicket");
            uint handle = lastTicket + 1;
            byte[] data = Magic.Concat(BitConverter.GetBytes(handle)).Concat(Encoding.UTF8.GetBytes(SteamAPI.StandInUser)).ToArray();
            pcbTicket = 0;
            if (pTicket == null || data.Length > Math.Min(cbMaxTicket, pTicket.Length)) return HAuthTicket.Invalid;
            Array.Copy(data, pTicket, data.Length);
            pcbTicket = (uint)data.Length;
            lastTicket = handle;
            tickets[handle] = SteamAPI.StandInUser;
            return new HAuthTicket(handle);
        }

        public static void CancelAuthTicket(HAuthTicket hAuthTicket) => tickets.Remove(hAuthTicket.m_HAuthTicket);

        /// <summary>For the PlayFab stand-in: true when the bytes are a live ticket; gives the user it names.</summary>
        internal static bool StandInCheckTicket(byte[] ticket, out CSteamID steamId, out string userName)
        {
            steamId = CSteamID.Nil;
            userName = null;
            if (ticket == null || ticket.Length <= Magic.Length + 4 || !ticket.Take(Magic.Length).SequenceEqual(Magic)) return false;
            uint handle = BitConverter.ToUInt32(ticket, Magic.Length);
            string name = Encoding.UTF8.GetString(ticket, Magic.Length + 4, ticket.Length - Magic.Length - 4);
            if (!tickets.TryGetValue(handle, out string issuedTo) || issuedTo != name) return false;
            userName = name;
            steamId = CSteamID.FromName(name);
            return true;
        }
    }

    public static class SteamFriends
    {
        private static readonly List<(string name, CSteamID id, int avatar)> friends = new List<(string, CSteamID, int)>();

        internal static void Reset() => friends.Clear();

        public static string GetPersonaName()
        {
            SteamAPI.Require("GetPersonaName");
            return SteamAPI.StandInUser;
        }

        /// <summary>0 while Steam is not initialized.</summary>
        public static int GetFriendCount(EFriendFlags iFriendFlags) => SteamAPI.Initialized ? friends.Count : 0;

        public static CSteamID GetFriendByIndex(int iFriend, EFriendFlags iFriendFlags) =>
            SteamAPI.Initialized && iFriend >= 0 && iFriend < friends.Count ? friends[iFriend].id : CSteamID.Nil;

        /// <summary>Empty for someone who is not a friend.</summary>
        public static string GetFriendPersonaName(CSteamID steamIDFriend) =>
            friends.FirstOrDefault(f => f.id == steamIDFriend).name ?? "";

        /// <summary>An image handle for SteamUtils, or 0 when there is none.</summary>
        public static int GetMediumFriendAvatar(CSteamID steamIDFriend) =>
            friends.FirstOrDefault(f => f.id == steamIDFriend).avatar;

        /// <summary>Stand-in test hook: makes the named Steam user a friend of this user.</summary>
        public static CSteamID StandInAddFriend(string name)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("a friend needs a name");
            CSteamID id = CSteamID.FromName(name);
            if (!friends.Any(f => f.id == id)) friends.Add((name, id, SteamUtils.NewBlankImage()));
            return id;
        }
    }

    public static class SteamUtils
    {
        /// <summary>Medium avatars are 64x64 RGBA.</summary>
        private const uint AvatarSize = 64;
        private static int images;

        internal static void Reset() => images = 0;

        internal static int NewBlankImage() => ++images;

        public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
        {
            bool known = iImage > 0 && iImage <= images;
            pnWidth = known ? AvatarSize : 0;
            pnHeight = known ? AvatarSize : 0;
            return known;
        }

        /// <summary>Fills the buffer with the blank (all zero) image.</summary>
        public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
        {
            int size = (int)(AvatarSize * AvatarSize * 4);
            if (!GetImageSize(iImage, out _, out _) || pubDest == null || nDestBufferSize < size || pubDest.Length < size) return false;
            Array.Clear(pubDest, 0, size);
            return true;
        }
    }
}
