/*
 * Runs a networked interaction test object through a Mirror command-and-RPC round trip. OnInteract
 * gives this object's authority to the local player. When the host answers through OnHostResponse,
 * a true result sends the local player's netId to the server, which passes it on to every client.
 * Each client runs the shared global handler, then compares that netId with its own local player
 * to pick the self handler or the handler for other players. InteractStop takes the authority
 * back.
 */
using Mirror;
using Evlemex.OccupyMars;
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.OpenCoop.PlayerControl;
using Evlemex.OpenCoop.PlayerReflection;
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop
{
    [RequireComponent(typeof(NetworkIdentity))]
    public class TestInteractionObject : NetworkBehaviour, IPlayerControlObject
    {
        private EvlemexNetworkRoomManager roomManager_IPlayerControlObject;
        /// <summary>
        /// Resolves to this behaviour's own Mirror netIdentity through the getter below.
        /// </summary>
        public NetworkIdentity networkIdentity_IPlayerControlObject => GetIdentity_IPlayerControlObject();

        private IPlayerReflectionSystemFacade playerReflectionSystemFacade;

        [Inject]
        public void Inject(IPlayerReflectionSystemFacade playerReflectionSystemFacade, EvlemexNetworkRoomManager roomManager)
        {
            this.playerReflectionSystemFacade = playerReflectionSystemFacade;
            this.roomManager_IPlayerControlObject = roomManager;
        }

        public NetworkIdentity GetIdentity_IPlayerControlObject()
        {
            return netIdentity;
        }

        public void SimulateStart()
        {
        }

        public void SimulateStop()
        {
        }

        public void OnHostResponseFalse()
        {
        }

        /// <summary>
        /// Both outcomes stop the simulation first; true broadcasts the interaction and false runs
        /// the negative handler.
        /// </summary>
        public void OnHostResponse(bool succes)
        {
            SimulateStop();

            if (succes)
            {
                UnityEngine.Debug.LogError("After delay.");
                // Under Mirror's default rules, a client needs authority over this object to send
                // a Command, and OnInteract grants it beforehand.
                RespondInteractToAll(roomManager_IPlayerControlObject.LocalPlayer.netId);
            }
            else
            {
                OnHostResponseFalse();
            }
        }

        public void InteractStop()
        {
            roomManager_IPlayerControlObject.LocalPlayer.RemoveAuthority(netIdentity);
        }

        [Command]
        public void RespondInteractToAll(uint networkId)
        {
            UnityEngine.Debug.LogError("InteractCMD");

            // Runs on the server and passes the sender's netId on to all clients.
            OnReviceRespondInteractToAll(networkId);
        }

        [ClientRpc]
        public void OnReviceRespondInteractToAll(uint networkId)
        {
            ManageInteractRespondGlobal();

            // Every client gets this same RPC, so the comparison picks out the client whose player
            // started the interaction.
            if (roomManager_IPlayerControlObject.LocalPlayer.netId == networkId)
            {
                ManageInteractRespondSelf();
                UnityEngine.Debug.LogError("InteractRPC has");
            }
            else
            {
                ManageInteractRespondAnotherPlayers(networkId);
                UnityEngine.Debug.LogError("InteractRPC not has");
            }
        }

        public void ManageInteractRespondGlobal()
        {

        }

        public void ManageInteractRespondSelf()
        {

        }

        [UnityEngine.ContextMenu("ManageInteractRespondAnotherPlayers")]
        public void ManageInteractRespondAnotherPlayers(uint networkId)
        {
            // Sends the other player's netId to the OccupyMars-specific facade, reached by casting
            // the injected interface.
            OccupyMarsPlayerReflectionFacade occupyMarsPlayerReflectionFacade = playerReflectionSystemFacade as OccupyMarsPlayerReflectionFacade;
            
            occupyMarsPlayerReflectionFacade.TestInteractionObjectMethodOnIntertact(networkId);
        }
        public void OnInteract()
        {
            // Authority is given before SimulateStart so that the later Command from
            // OnHostResponse can be sent.
            roomManager_IPlayerControlObject.LocalPlayer.GiveAuthority(this);
            UnityEngine.Debug.LogError("InteractAfterGive");

            SimulateStart();
        }
    }
}
