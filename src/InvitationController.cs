/*
 * Handles incoming PlayFab lobby invitations and what happens once the player joins through one.
 * Initialize subscribes to two signals and three PlayFabMultiplayer events, then starts listening
 * for invites as the logged-in entity; Dispose reverses all of this and hides the view. A received
 * invite is stored as the current invitation and shown in the view. Accept stops listening and
 * passes the invite's connection string to the lobby system, and Decline tells the lobby system to
 * reject. When the lobby-connected signal arrives, the current state is completed and the room
 * scenes load.
 */
using PlayFab.Multiplayer;
using Evlemex.OpenCoop.PlayFab;
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.OpenCoop.Signal;
using Evlemex.Signal;
using Evlemex.States;
using Evlemex.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Evlemex.OpenCoop
{
    public class InvitationController : MonoBehaviour, IInvitationController, IInvitationListener, IView
    {
        private IInvitationView invitationView;
        private IRoot rootFacade;
        private ISignalSystemFacade signalSystemFacade;

        private IInvitationSystemFacade invitationSystemFacade;
        private IPlayFabLobbySystemFacade playFabLobbySystemFacade;
        private PlayFabLoginSystemSettings playFabLoginSystemSettings;

        /// <summary>
        /// Data kept about the pending invitation.
        /// </summary>
        private struct Invitation
        {
            public PFEntityKey sender;
            public string connectionString;
            public Dictionary<string, string> members;
        }

        private EvlemexNetworkRoomManager evlemexNetworkRoomManager;

        /// <summary>
        /// Holds only the most recent invite; a newer one replaces it, so Accept joins the latest
        /// invite received.
        /// </summary>
        private Invitation currentInvitation;

        #region Installing 
        [Inject]
        public void Inject(IInvitationView invitationView,
            IRoot rootFacade,
            IInvitationSystemFacade invitationSystemFacade,
            ISignalSystemFacade signalSystemFacade,
            IPlayFabLobbySystemFacade playFabLobbySystemFacade,
            PlayFabLoginSystemSettings playFabLoginSystemSettings,
            EvlemexNetworkRoomManager evlemexNetworkRoomManager)
        {
            this.invitationView = invitationView;
            this.rootFacade = rootFacade;
            this.signalSystemFacade = signalSystemFacade;

            this.invitationSystemFacade = invitationSystemFacade;
            this.playFabLobbySystemFacade = playFabLobbySystemFacade;
            this.playFabLoginSystemSettings = playFabLoginSystemSettings;
            this.evlemexNetworkRoomManager = evlemexNetworkRoomManager;
        }

        public void Initialize()
        {
            SubscribeSignals();
        }

        public void Dispose()
        {
            UnsubscribeSignals();
            Hide();
        }

        private void SubscribeSignals()
        {
            signalSystemFacade.SubscribeSignal<LobbyInvitesSignal>(StartListeningForLobbyInvites);
            signalSystemFacade.SubscribeSignal<PlayFabLobby_LobbyConnectedSignal>(OnLobbyConnected);
            // Method is needed to be subscribe after environnementInstaller works
            PlayFabMultiplayer.OnLobbyInviteReceived += LobbyInviteReceivedCallback;
            PlayFabMultiplayer.OnLobbyInviteListenerStatusChanged += LobbyInviteListenerStatusChangedCallback;
            PlayFabMultiplayer.OnError += ErrorCallback;
            // Called directly as well as on LobbyInvitesSignal, so listening starts at once if an
            // entity key is already available.
            StartListeningForLobbyInvites();
        }

        private void UnsubscribeSignals()
        {
            signalSystemFacade.UnsubscribeSignal<LobbyInvitesSignal>(StartListeningForLobbyInvites);
            signalSystemFacade.UnsubscribeSignal<PlayFabLobby_LobbyConnectedSignal>(OnLobbyConnected);
            // Method is needed to be subscribe after environnementInstaller works
            PlayFabMultiplayer.OnLobbyInviteReceived -= LobbyInviteReceivedCallback;
            PlayFabMultiplayer.OnLobbyInviteListenerStatusChanged -= LobbyInviteListenerStatusChangedCallback;
            PlayFabMultiplayer.OnError -= ErrorCallback;
            // Pairs with the start call in SubscribeSignals so the invite listener does not
            // outlive this controller's subscriptions.
            StopListeningForLobbyInvites();
        }
        #endregion

        #region Controller
        public void Show()
        {
            invitationView.Show();
        }

        public void Hide()
        {
            invitationView.Hide();
        }
        #endregion

        #region SignalsMethods
        private void OnLobbyConnected()
        {
            rootFacade.CompleteCurrentState();
            // The default single mode replaces the loaded scenes with the room scene. The extra
            // scenes below load additively, so they join the room scene instead of replacing it.
            SceneManager.LoadSceneAsync(evlemexNetworkRoomManager.RoomSceneBackup);
            foreach (string scene in evlemexNetworkRoomManager.RoomAdditionalScenes)
            {
                SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
            }
        }
        #endregion

        #region LobbyInviteMethods
        private void LobbyInviteReceivedCallback(PFEntityKey listeningEntity, PFEntityKey invitingEntity, string connectionString)
        {
            currentInvitation = new Invitation
            {
                sender = invitingEntity,
                connectionString = connectionString
            };

            invitationView.LobbyInviteReceivedCallback(invitingEntity, connectionString);
        }

        private void LobbyInviteListenerStatusChangedCallback(PFEntityKey listeningEntity, LobbyInviteListenerStatus newStatus)
        {
            Debug.Log("[InvitationView] LobbyInviteListenerStatusChangedCallback");
        }

        private void ErrorCallback(PlayFabMultiplayerErrorArgs args)
        {
            Debug.Log("[InvitationView] " + args.Code.ToString());
            Debug.Log("[InvitationView] " + args.Message);
        }

        #endregion

        #region LobbyInviteSystemMethods
        private void StartListeningForLobbyInvites()
        {
            // A null entity key means there is no entity to listen as. The call is skipped, and a
            // later LobbyInvitesSignal can try again.
            if (playFabLoginSystemSettings.PFEntityKey == null)
                return;
            invitationSystemFacade.StartListeningForLobbyInvites(playFabLoginSystemSettings.PFEntityKey);
        }

        private void StopListeningForLobbyInvites()
        {
            if (playFabLoginSystemSettings.PFEntityKey == null)
                return;
            invitationSystemFacade.StopListeningForLobbyInvites(playFabLoginSystemSettings.PFEntityKey);
        }
        #endregion

        #region LobbyInviteViewHandle
        public void OnAcceptClick()
        {
            // Listening stops before joining so that no further invite overwrites the one being
            // accepted.
            StopListeningForLobbyInvites();
            // Joins with the stored connection string, the authentication context saved at login
            // and an empty dictionary.
            playFabLobbySystemFacade.OnInvitationAccept(playFabLoginSystemSettings.PlayFabAuthenticationContext, currentInvitation.connectionString, new Dictionary<string, string>());
            invitationView.HideInvitationPanel();
        }

        public void OnDeclineClick()
        {
            // Only the panel is hidden; the stored invitation stays and listening continues.
            playFabLobbySystemFacade.OnInvitationReject();
            invitationView.HideInvitationPanel();
        }
        #endregion
    }
}
