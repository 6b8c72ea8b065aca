using System;
using System.Collections.Generic;
using System.Net;
using Mirror;

namespace Evlemex.OpenCoop.MirrorAsset
{
    /// <summary>
    /// What an advertising server answers in LAN discovery. EndPoint is not sent: the searching
    /// client sets it from the address the answer came from.
    /// </summary>
    [Serializable]
    public class BaseEvlemexDiscoveryResponse : NetworkMessage
    {
        public Uri uri;
        public long serverId;
        public int MinJoinLevel;
        public int CurrentPlayers;
        public int MaxPlayers;
        public EvlemexNetworkAuthenticator.AuthRequestMessage authRequestMessage;
        public List<int> ints = new List<int>();

        public IPEndPoint EndPoint { get; set; }
    }
}
