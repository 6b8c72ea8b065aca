/*
 * Signal pairing a room player with a ready flag. Both values are fixed in the constructor, so
 * subscribers always see a consistent pair.
 */
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class PlayerReadyStatusChangedSignal : ICustomSignal
    {
		public EvlemexNetworkRoomPlayer EvlemexNetworkRoomPlayer { get; }
		public bool ReadyStatus { get; }

		public PlayerReadyStatusChangedSignal(EvlemexNetworkRoomPlayer evlemexNetworkRoomPlayer, bool readyStatus)
        {
			this.EvlemexNetworkRoomPlayer = evlemexNetworkRoomPlayer;
			this.ReadyStatus = readyStatus;
		}
    }
}
