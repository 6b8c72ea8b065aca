/*
 * Lobby setup contract taking a discovery response and the network room manager.
 */
using Evlemex.OpenCoop.MirrorAsset;

namespace Evlemex.OpenCoop
{
    public interface ICreateGameSystem
    {
        void InitializeLobby(BaseEvlemexDiscoveryResponse baseEvlemexDiscoveryResponse,
            EvlemexNetworkRoomManager evlemexNetworkRoomManager);
    }
}
