/*
 * Stores the EvlemexNetworkRoomManager injected at construction as its only state.
 */
using Evlemex.OpenCoop.MirrorAsset;

namespace Evlemex.OpenCoop
{
	public class GameSystem : IGameSystem
	{
        private readonly EvlemexNetworkRoomManager networkRoomManager;

        public GameSystem(EvlemexNetworkRoomManager networkRoomManager)
		{
            this.networkRoomManager = networkRoomManager;
		}
	}
}
