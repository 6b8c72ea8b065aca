/*
 * Forwards InitializeLobby, with the discovery response and room manager unchanged, to
 * ICreateGameSystem.
 */
using Evlemex.OpenCoop.MirrorAsset;

namespace Evlemex.OpenCoop
{
    public class CreateGameSystemFacade : ICreateGameSystemFacade
    {
        private readonly ICreateGameSystem createGameSystem;

        public CreateGameSystemFacade(ICreateGameSystem createGameSystem)
        {
            this.createGameSystem = createGameSystem;
        }

        public void InitializeLobby(BaseEvlemexDiscoveryResponse baseEvlemexDiscoveryResponse, EvlemexNetworkRoomManager evlemexNetworkRoomManager)
        {
            createGameSystem.InitializeLobby(baseEvlemexDiscoveryResponse, evlemexNetworkRoomManager);
        }
    }
}
