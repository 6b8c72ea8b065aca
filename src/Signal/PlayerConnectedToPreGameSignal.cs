/*
 * Signal carrying the room player it concerns, set once in the constructor and exposed read-only
 * to subscribers.
 */
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class PlayerConnectedToPreGameSignal : ICustomSignal
    {
		public EvlemexNetworkRoomPlayer EvlemexNetworkRoomPlayer { get; }

		public PlayerConnectedToPreGameSignal(EvlemexNetworkRoomPlayer evlemexNetworkRoomPlayer) 
        {
            this.EvlemexNetworkRoomPlayer = evlemexNetworkRoomPlayer;
        }
    }
}
