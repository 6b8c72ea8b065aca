/*
 * Facade with the same InitializeLobby signature as the create-game system: a response and a room
 * manager.
 */
using Evlemex.OpenCoop.MirrorAsset;

namespace Evlemex.OpenCoop
{
    public interface ICreateGameSystemFacade
    {
        void InitializeLobby(BaseEvlemexDiscoveryResponse baseEvlemexDiscoveryResponse,
            EvlemexNetworkRoomManager evlemexNetworkRoomManager);

    }
}
