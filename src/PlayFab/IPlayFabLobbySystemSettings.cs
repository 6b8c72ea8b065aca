/*
 * Shared lobby settings: port, build id, address, the KCP transport, two boolean flags, and the
 * current lobby.
 */
using kcp2k;
using PlayFab.Multiplayer;

namespace Evlemex.OpenCoop.PlayFab
{
    public interface IPlayFabLobbySystemSettings
    {
        /// <summary>
        /// A ushort, so the port ranges from 0 to 65535.
        /// </summary>
        ushort Port { get; set; }

        string BuildID { get; set; }

        string Address { get; set; }

        KcpTransport KcpTransport { get; set; }

        bool OnlyMirror { get; set; }

        bool RememberAddress { get; set; }

        /// <summary>
        /// Writable, so any holder of these settings can replace the current lobby.
        /// </summary>
        Lobby CurrentLobby { get; set; }
    }
}
