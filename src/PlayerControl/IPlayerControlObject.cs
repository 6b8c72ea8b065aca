/*
 * Networked player control contract: host responses, simulation start and stop, and an interaction
 * round trip where a Command carries a network id to the server and a ClientRpc relays it to
 * clients.
 */
using Mirror;

namespace Evlemex.OpenCoop.PlayerControl
{
    public interface IPlayerControlObject
    {
        NetworkIdentity networkIdentity_IPlayerControlObject { get; }

        void OnHostResponse(bool succes);

        void OnHostResponseFalse();

        void SimulateStart();

        void SimulateStop();
        
        /// <summary>
        /// In Mirror, a Command invoked on the owning client runs on the server.
        /// </summary>
        [Command]
        void RespondInteractToAll(uint networkId);

        /// <summary>
        /// In Mirror, a ClientRpc invoked on the server runs on every client.
        /// </summary>
        [ClientRpc]
        void OnReviceRespondInteractToAll(uint networkId);

        void ManageInteractRespondGlobal();

        void ManageInteractRespondSelf();

        void ManageInteractRespondAnotherPlayers(uint networkId);

        void OnInteract();
    }
}
