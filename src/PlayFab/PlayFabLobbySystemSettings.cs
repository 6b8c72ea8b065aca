/*
 * Holds serializable network settings edited in the Unity inspector. These are the server port and
 * address, whether to remember the address, the Mirror-only flag, the PlayFab build id, a KCP
 * transport reference and the current lobby. Each private serialized field has a read-write
 * property, so runtime assignments overwrite the inspector values.
 */
using PlayFab.Multiplayer;
using UnityEngine;

namespace Evlemex.OpenCoop.PlayFab
{

    [System.Serializable]
    public class PlayFabLobbySystemSettings : IPlayFabLobbySystemSettings
    {
        [Header("General server settings")]
        [SerializeField]
        private ushort port;
        [SerializeField]
        private string address;
        [SerializeField]
        private bool rememberAddress;
        [Tooltip("If this bool is true, game has to be tested in local network.")]
        [SerializeField]
        private bool onlyMirror = false;
        [Header("PlayFab server settings")]
        [SerializeField]
        private string buildId;
        [Header("Other server settings")]
        [Tooltip("This element can be null, if it is null, game will automatically find and assign reference.")]
        [SerializeField]
        private kcp2k.KcpTransport kcpTransport;
        [SerializeField]
        private Lobby currentLobby;

        /// <summary>
        /// As a ushort, the port can only hold values from 0 to 65535.
        /// </summary>
        public ushort Port { get => port; set => port = value; }
        public string BuildID { get => buildId; set => buildId = value; }
        public string Address { get => address; set => address = value; }
        public kcp2k.KcpTransport KcpTransport { get => kcpTransport; set => kcpTransport = value; }
        public bool OnlyMirror { get => onlyMirror; set => onlyMirror = value; }
        public bool RememberAddress { get => rememberAddress ; set => rememberAddress = value; }
        public Lobby CurrentLobby { get => currentLobby; set => currentLobby = value; }
    }
}
