/*
 * Drives a PlayFab lobby from creation or joining up to starting the game, and also starts Mirror
 * local hosting or direct connections. The host creates a public lobby and reacts to member
 * changes by reporting whether every member is ready. A client joins by connection string or
 * invitation and reacts to changed lobby properties. When a client sees the address and port
 * change together, it stores them and starts the online game, which requests a PlayFab server only
 * if no address is known, then points the room manager at the server and loads gameplay scenes.
 * The current lobby, address and port live in the shared settings object, so most calls need a
 * stored lobby; leaving clears it and loads the offline scene.
 */
using Mirror;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.MultiplayerModels;
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.OpenCoop.Signal;
using Evlemex.Signal;
using System;
using System.Collections.Generic;
using UnityEngine;
using Lobby = PlayFab.Multiplayer.Lobby;
using LobbyError = PlayFab.Multiplayer.LobbyError;
using PlayFabMultiplayer = PlayFab.Multiplayer.PlayFabMultiplayer;
using PlayFabMultiplayerErrorArgs = PlayFab.Multiplayer.PlayFabMultiplayerErrorArgs;

namespace Evlemex.OpenCoop.PlayFab
{
    public class PlayFabLobbySystem : IPlayFabLobbySystem
    {
        private readonly EvlemexNetworkRoomManager evlemexNetworkRoomManager;
        private readonly EvlemexNetworkDiscovery evlemexNetworkDiscovery;
        private readonly ISignalSystemFacade signalSystemFacade;
        private readonly IPlayFabLobbySystemSettings playFabLobbySystemSettings;
        private readonly IPlayFabLoginSystemSettings playFabLoginSystemSettings;
        private readonly ISearchProperty searchProperty;
        /// <summary>
        /// State machine root whose current state is completed both after leaving the lobby and
        /// after connecting to a game server.
        /// </summary>
        private Evlemex.States.IRoot rootFacade;
        public PlayFabLobbySystem(EvlemexNetworkRoomManager evlemexNetworkRoomManager,
            ISignalSystemFacade signalSystemFacade,
            IPlayFabLobbySystemSettings playFabLobbySystemSettings,
            EvlemexNetworkDiscovery evlemexNetworkDiscovery,
            ISearchProperty searchProperty,
            IPlayFabLoginSystemSettings playFabLoginSystemSettings,
            Evlemex.States.IRoot rootFacade)
        {
            this.evlemexNetworkRoomManager = evlemexNetworkRoomManager;
            this.signalSystemFacade = signalSystemFacade;
            this.playFabLobbySystemSettings = playFabLobbySystemSettings;
            this.evlemexNetworkDiscovery = evlemexNetworkDiscovery;
            this.searchProperty = searchProperty;
            this.playFabLoginSystemSettings = playFabLoginSystemSettings;
            this.rootFacade = rootFacade;
        }

        #region Lobby creation and update
        public void CreateLobby()
        {
            // Removed before it is added, so a second CreateLobby does not log each error twice.
            PlayFabMultiplayer.OnError -= ErrorCallback;
            PlayFabMultiplayer.OnError += ErrorCallback;
            CreateAndJoinLobby();
        }

        private void CreateAndJoinLobby()
        {
            // The lobby is public, capped at the discovery player limit, and starts with search
            // properties built from 1, an empty string and Waiting; UpdatePlayersCount and
            // UpdateLobbyStatus later post the member count and status as search properties.
            var lobbyCreateConfiguration = new global::PlayFab.Multiplayer.LobbyCreateConfiguration()
            {
                MaxMemberCount = Keys.Keys.DiscoveryValues.MAX_PLAYERS_PER_LOBBY,
                AccessPolicy = global::PlayFab.Multiplayer.LobbyAccessPolicy.Public,
                SearchProperties = searchProperty.Create(1, string.Empty, LobbyStatus.Waiting),
            };
            // The create handler removes itself when it runs, while the owner update handler stays
            // until a failed create or a completed leave removes it.
            PlayFabMultiplayer.OnLobbyCreateAndJoinCompleted += OnLobbyCreateAndJoinCompleted;
            PlayFabMultiplayer.OnLobbySendInviteCompleted -= OnLobbySendInviteCompleted;
            PlayFabMultiplayer.OnLobbySendInviteCompleted += OnLobbySendInviteCompleted;
            PlayFabMultiplayer.OnLobbyUpdated += OnLobbyUpdatedOwner;

            // The result arrives asynchronously in OnLobbyCreateAndJoinCompleted; this call itself
            // does not set CurrentLobby.
            PlayFabMultiplayer.CreateAndJoinLobby(playFabLoginSystemSettings.PlayFabAuthenticationContext, lobbyCreateConfiguration, new global::PlayFab.Multiplayer.LobbyJoinConfiguration());
        }

        private void OnLobbyCreateAndJoinCompleted(Lobby lobby, int result)
        {
            // Unsubscribed at once so a later create does not run this handler twice. A failed
            // create stores no lobby and opens no chat.
            PlayFabMultiplayer.OnLobbyCreateAndJoinCompleted -= OnLobbyCreateAndJoinCompleted;
            if (result != LobbyError.Success)
            {
                Debug.Log($"[Lobby] Create failed: {result}");
                PlayFabMultiplayer.OnLobbyUpdated -= OnLobbyUpdatedOwner;
                return;
            }
            Debug.Log($"[Lobby] Created and joined lobby with ID:{lobby.Id}");
            playFabLobbySystemSettings.CurrentLobby = lobby;
            // Fired after the lobby is stored in settings, so a listener that reads CurrentLobby
            // sees this lobby.
            signalSystemFacade.FireSignal<CreateChatNetworkSignal>();
        }

        /// <summary>
        /// Posts the member count under number_key1 as a search property, for example "3" with
        /// three members, but only when the local entity owns the lobby; after a client join it
        /// therefore usually posts nothing.
        /// </summary>
        public void UpdatePlayersCount()
        {
            if (playFabLobbySystemSettings.CurrentLobby == null)
                return;

            var members = playFabLobbySystemSettings.CurrentLobby.GetMembers();
            Dictionary<string, string> properties = new Dictionary<string, string> { 
                { "number_key1",members.Count.ToString() } 
            };
            playFabLobbySystemSettings.CurrentLobby.TryGetOwner(out global::PlayFab.Multiplayer.PFEntityKey ownerKey);
            // Ownership is decided by comparing the owner's entity id with the logged-in entity id
            // from the login settings.
            if (ownerKey.Id == playFabLoginSystemSettings.PlayFabAuthenticationContext.EntityId)
            {
                UpdateSearchProperties(properties);
            }
        }

        /// <summary>
        /// Posts the enum name under string_key2, so Started becomes "Started"; with no lobby, or
        /// for a non-owner, nothing is posted.
        /// </summary>
        public void UpdateLobbyStatus(LobbyStatus currentLobbyStatus)
        {
            if (playFabLobbySystemSettings.CurrentLobby == null)
                return;

            Dictionary<string, string> properties = new Dictionary<string, string> {
                { "string_key2",currentLobbyStatus.ToString() }
            };
            playFabLobbySystemSettings.CurrentLobby.TryGetOwner(out global::PlayFab.Multiplayer.PFEntityKey ownerKey);
            // Search properties are owner-only too. Clients read string_key2 but never write it.
            if (ownerKey.Id == playFabLoginSystemSettings.PlayFabAuthenticationContext.EntityId)
            {
                UpdateSearchProperties(properties);
            }
        }

        /// <summary>
        /// Hands the dictionary straight to the lobby's PostUpdate with the stored authentication
        /// context; there is no null check here, so a current lobby must be stored first.
        /// </summary>
        public void UpdateMemberProperties(IDictionary<string, string> memberProperties)
        {
            playFabLobbySystemSettings.CurrentLobby.PostUpdate(playFabLoginSystemSettings.PlayFabAuthenticationContext, memberProperties);
        }

        /// <summary>
        /// Wraps the values as search properties in a LobbyDataUpdate; UpdatePlayersCount and
        /// UpdateLobbyStatus reach this only after their owner check.
        /// </summary>
        public void UpdateSearchProperties(IDictionary<string, string> searchProperties)
        {
            playFabLobbySystemSettings.CurrentLobby.PostUpdate(
                playFabLoginSystemSettings.PlayFabAuthenticationContext,
                new global::PlayFab.Multiplayer.LobbyDataUpdate
                {
                    SearchProperties = searchProperties
                });
        }

        /// <summary>
        /// Same as UpdateSearchProperties but fills LobbyProperties, which is where CheckServerData
        /// on clients reads the address and port from.
        /// </summary>
        public void UpdateLobbyData(IDictionary<string, string> lobbyProperties)
        {
            playFabLobbySystemSettings.CurrentLobby.PostUpdate(
                playFabLoginSystemSettings.PlayFabAuthenticationContext,
                new global::PlayFab.Multiplayer.LobbyDataUpdate
                {
                    LobbyProperties = lobbyProperties
                });
        }

        /// <summary>
        /// Host-side handler: only updates with member changes trigger a readiness check, and
        /// updates that change nothing but properties are just logged.
        /// </summary>
        private void OnLobbyUpdatedOwner(Lobby lobby, bool ownerUpdated, bool maxMembersUpdated, bool accessPolicyUpdated, bool membershipLockUpdated, IList<string> updatedSearchPropertyKeys, IList<string> updatedLobbyPropertyKeys, IList<global::PlayFab.Multiplayer.LobbyMemberUpdateSummary> memberUpdates)
        {
            Debug.Log("[Lobby] OnLobbyUpdatedOwner ");

            if (memberUpdates.Count > 0)
            {
                GetLobbyReadyStatus(lobby);
            }
        }

        /// <summary>
        /// Fires false at the first member whose ready property is missing or is not exactly "True"
        /// (the text of true.ToString()), so "true" in lower case also counts as not ready; true is
        /// fired only when every member passes, including when the member list is empty.
        /// </summary>
        private void GetLobbyReadyStatus(Lobby lobby)
        {
            foreach (var member in lobby.GetMembers())
            {
                var memberProperties = lobby.GetMemberProperties(member);
                memberProperties.TryGetValue(Keys.Keys.Lobby.READY_STATUS, out string isReady);
                if (isReady == null || !isReady.Equals(true.ToString()))
                {
                    signalSystemFacade.FireSignal(new AllPlayersReadySignal(false));
                    return;
                }
            }
            signalSystemFacade.FireSignal(new AllPlayersReadySignal(true));
        }

        /// <summary>
        /// Client-side handler added on each successful join; it ignores ownership and member
        /// changes and passes on only the changed lobby property keys.
        /// </summary>
        private void OnLobbyUpdatedClient(Lobby lobby, bool ownerUpdated, bool maxMembersUpdated, bool accessPolicyUpdated, bool membershipLockUpdated, IList<string> updatedSearchPropertyKeys, IList<string> updatedLobbyPropertyKeys, IList<global::PlayFab.Multiplayer.LobbyMemberUpdateSummary> memberUpdates)
        {
            Debug.Log("[Lobby] OnLobbyUpdatedClient ");
            CheckLobbyProperties(updatedLobbyPropertyKeys);
        }
        #endregion

        #region Update Lobby Status
        private void CheckLobbyProperties(IList<string> updatedLobbyPropertyKeys)
        {
            CheckServerData(updatedLobbyPropertyKeys);
        }

        /// <summary>
        /// Both keys must be in the same update's changed keys. If only the address changed,
        /// Address is stored but nothing starts; if the address did not change, nothing is stored.
        /// For example, with keys ADDRESS and PORT and a port value "7777", both are stored and the
        /// game starts.
        /// </summary>
        private void CheckServerData(IList<string> updatedLobbyPropertyKeys)
        {
            if (updatedLobbyPropertyKeys.Contains(Keys.Keys.Lobby.ADDRESS))
            {
                playFabLobbySystemSettings.CurrentLobby.GetLobbyProperties().TryGetValue(Keys.Keys.Lobby.ADDRESS, out string ipValue);
                playFabLobbySystemSettings.Address = ipValue;
            }
            else
            {
                return;
            }

            if (updatedLobbyPropertyKeys.Contains(Keys.Keys.Lobby.PORT))
            {
                playFabLobbySystemSettings.CurrentLobby.GetLobbyProperties().TryGetValue(Keys.Keys.Lobby.PORT, out string portValue);
                // The port is kept as a ushort, so the text must be a decimal from 0 to 65535;
                // Convert.ToUInt16 throws on other text.
                playFabLobbySystemSettings.Port = Convert.ToUInt16(portValue);
            }
            else
            {
                return;
            }

            // With a non-empty stored address, StartOnlineGame connects to it directly instead of
            // requesting a server.
            StartOnlineGame();
        }
        #endregion

        #region LobbyInvitation
        /// <summary>
        /// Inviting takes two steps: the PlayFab ID is first resolved to a title player account
        /// through GetAccountInfo, and the invite is sent from the success callback; a failed
        /// lookup only logs.
        /// </summary>
        public void InviteToLobby(string inviteePlayFabID)
        {
            PlayFabClientAPI.GetAccountInfo(
              new GetAccountInfoRequest
              {
                  PlayFabId = inviteePlayFabID
              },
              SentInvitationToPlayerWithTitleID,
              ErrorCallback);
        }

        /// <summary>
        /// Only logs the result code; it is subscribed in CreateAndJoinLobby, which removes it
        /// first so it is never added twice.
        /// </summary>
        private void OnLobbySendInviteCompleted(Lobby lobby, global::PlayFab.Multiplayer.PFEntityKey sender, global::PlayFab.Multiplayer.PFEntityKey invitee, int result)
        {
            Debug.Log($"[Lobby] OnLobbySendInviteCompleted {result}");
        }

        /// <summary>
        /// The invitee key uses the title player account id and type instead of the PlayFab ID
        /// given to InviteToLobby; sending needs a stored current lobby.
        /// </summary>
        private void SentInvitationToPlayerWithTitleID(GetAccountInfoResult result)
        {
            Debug.Log($"Invite request {result.AccountInfo.TitleInfo.TitlePlayerAccount.Id}");
            var inviteeEntityKey = new global::PlayFab.Multiplayer.PFEntityKey(
                result.AccountInfo.TitleInfo.TitlePlayerAccount.Id,
                Keys.Keys.PlayFab.TITLE_PLAYER_ACCOUNT);

            playFabLobbySystemSettings.CurrentLobby.SendInvite(playFabLoginSystemSettings.PlayFabAuthenticationContext, inviteeEntityKey);
            Debug.Log($"[Lobby] SentInvitation {inviteeEntityKey.Id} :: {inviteeEntityKey.Type}");
        }

        public void OnInvitationAccept(global::PlayFab.PlayFabAuthenticationContext newMember, string connectionString, IDictionary<string, string> memberKeyValuePairs)
        {
            // OnLobbyJoinCompleted stores the lobby, adds client updates and signals the connection.
            PlayFabMultiplayer.OnLobbyJoinCompleted += OnLobbyJoinCompleted;
            // Joins as newMember, not as the stored login context, and passes the given member
            // properties.
            PlayFabMultiplayer.JoinLobby(newMember, connectionString, memberKeyValuePairs);
        }

        public void OnInvitationReject()
        {
        }
        #endregion

        #region Lobby Entrance
        public void JoinLobby(string connectionId)
        {
            // Each call adds the join handler, and each completed join removes one copy of it.
            PlayFabMultiplayer.OnLobbyJoinCompleted += OnLobbyJoinCompleted;

            Dictionary<string, string> properties = new Dictionary<string, string> { };
            // Joins as the stored logged-in entity, with no member properties.
            PlayFabMultiplayer.JoinLobby(playFabLoginSystemSettings.PlayFabAuthenticationContext, connectionId, properties);
        }

        private void OnLobbyJoinCompleted(Lobby lobby, global::PlayFab.Multiplayer.PFEntityKey newMember, int result)
        {
            Debug.Log($"[Lobby] OnLobbyJoinCompleted {result}");
            PlayFabMultiplayer.OnLobbyJoinCompleted -= OnLobbyJoinCompleted;
            // A failed join (the lobby full or gone) is not the current lobby and signals nothing.
            if (result != LobbyError.Success)
            {
                return;
            }
            playFabLobbySystemSettings.CurrentLobby = lobby;

            // Every successful join adds this handler; leave removes it.
            PlayFabMultiplayer.OnLobbyUpdated += OnLobbyUpdatedClient;
            // For a client this posts nothing unless it owns the lobby.
            UpdatePlayersCount();

            signalSystemFacade.FireSignal(new PlayFabLobby_LobbyConnectedSignal(lobby.Id));
        }
        #endregion

        #region Lobby Leave
        public void LeaveLobby()
        {
            // Removed before it is added: with no current lobby Leave is not called, and the
            // handler stays subscribed for the next leave, which then runs it once.
            PlayFabMultiplayer.OnLobbyLeaveCompleted -= OnLobbyLeaveCompleted;
            PlayFabMultiplayer.OnLobbyLeaveCompleted += OnLobbyLeaveCompleted;
            playFabLobbySystemSettings.CurrentLobby?.Leave(playFabLoginSystemSettings.PlayFabAuthenticationContext);
        }

        /// <summary>
        /// CurrentLobby is cleared before the chat leave and the state change, so any update method
        /// called from there returns early or needs a new lobby.
        /// </summary>
        private void OnLobbyLeaveCompleted(Lobby lobby, global::PlayFab.Multiplayer.PFEntityKey localUser)
        {
            Debug.Log("PlayFabLobbySystem OfflineScene");
            signalSystemFacade.FireSignal(new PlayFabLobby_LobbyDisconnectedSignal());

            playFabLobbySystemSettings.CurrentLobby = null;
            PlayFabMultiplayer.OnLobbyLeaveCompleted -= OnLobbyLeaveCompleted;
            // Both update handlers are removed because this object may have acted as owner or as
            // client; removing a handler that was never added has no effect.
            PlayFabMultiplayer.OnLobbyUpdated -= OnLobbyUpdatedClient;
            PlayFabMultiplayer.OnLobbyUpdated -= OnLobbyUpdatedOwner;
            signalSystemFacade.FireSignal<LeaveChatNetworkSignal>();
            rootFacade.CompleteCurrentState();
            // The async load is handed to Mirror's NetworkManager.loadingSceneAsync; the scene
            // name comes from the room manager.
            NetworkManager.loadingSceneAsync = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(evlemexNetworkRoomManager.offlineScene);
            Debug.Log("[Lobby] Successfully left lobby");
        }

        /// <summary>
        /// Logs lobby SDK errors; subscribed to PlayFabMultiplayer.OnError in CreateLobby.
        /// </summary>
        private void ErrorCallback(PlayFabMultiplayerErrorArgs error)
        {
            Debug.Log($"Something went wrong...Seem more at:{error}");
        }

        /// <summary>
        /// Logs client API errors, such as a failed GetAccountInfo in InviteToLobby.
        /// </summary>
        private void ErrorCallback(PlayFabError error)
        {
            Debug.Log($"Something went wrong...Seem more at:{error}");
        }
        #endregion

        #region Multiplayer Server
        public Lobby GetCurrentLobby()
        {
            return playFabLobbySystemSettings.CurrentLobby;
        }

        /// <summary>
        /// Only stores the lobby; unlike a join, it subscribes no update handler.
        /// </summary>
        public void SetCurrentLobby(Lobby lobby)
        {
            playFabLobbySystemSettings.CurrentLobby = lobby;
        }

        /// <summary>
        /// The Started status is posted right away, before any server request answers, and only by
        /// the owner.
        /// </summary>
        public void StartOnlineGame()
        {
            RequestMultiplayerServer();
            UpdateLobbyStatus(LobbyStatus.Started);
        }

        private void RequestMultiplayerServer()
        {
            // An empty address means no server is known yet, so one is requested. An address
            // already stored, by CheckServerData, JoinDirectLobby or an earlier server response,
            // is used as it is.
            if (playFabLobbySystemSettings.Address.Equals(string.Empty))
            {
                var requestMultiplayerServerRequest = CreateServerRequest();
                PlayFabMultiplayerAPI.RequestMultiplayerServer(requestMultiplayerServerRequest, OnRequestMultiplayerServer, OnRequestMultiplayerServerError);
            }
            else
            {
                ConnectRemoteClient();
            }
        }

        /// <summary>
        /// Each request gets a fresh random session id and lists North Europe as its only preferred
        /// region; the build id comes from the lobby settings.
        /// </summary>
        private RequestMultiplayerServerRequest CreateServerRequest()
        {
            Debug.Log("Created server request... waiting for an answer...");
            return new RequestMultiplayerServerRequest
            {
                BuildId = playFabLobbySystemSettings.BuildID,
                SessionId = System.Guid.NewGuid().ToString(),
                PreferredRegions = new List<string>() { AzureRegion.NorthEurope.ToString() }
            };
        }

        private void OnRequestMultiplayerServer(RequestMultiplayerServerResponse response)
        {
            Debug.Log($"Successfully requested server with IP: {response.IPV4Address}");
            ConnectRemoteClient(response);
        }

        /// <summary>
        /// Without a response, the stored address and port are applied as they are; with one, the
        /// server's IPv4 address and first port replace them first. Either way it then signals
        /// success with the address and port, completes the current state and loads the gameplay
        /// scenes.
        /// </summary>
        private void ConnectRemoteClient(RequestMultiplayerServerResponse response = null)
        {
            if (response == null)
            {
                Debug.Log("Connecting directly to server...");
                SetRoomManagerData();
            }
            else
            {
                Debug.Log("Connecting to requested server...");
                // Only Ports[0] is read, so the response must list at least one port.
                SetServerData(response.IPV4Address, (ushort)response.Ports[0].Num);
                SetRoomManagerData();
            }
            signalSystemFacade.FireSignal(new PlayFabLogin_RequestServerSignal(true, playFabLobbySystemSettings.Address, playFabLobbySystemSettings.Port));

            rootFacade.CompleteCurrentState();
            evlemexNetworkRoomManager.ClientLoadGameplayScenes();
        }

        /// <summary>
        /// On failure nothing is stored, no state is completed and no scene is loaded; the false
        /// signal carries no address.
        /// </summary>
        private void OnRequestMultiplayerServerError(PlayFabError error)
        {
            Debug.LogError($"Failed to return server! {error.ErrorMessage}");
            signalSystemFacade.FireSignal(new PlayFabLogin_RequestServerSignal(false));
        }

        private void SetServerData(string address, UInt16 port)
        {
            Debug.LogError($"IP: {address} .Port: {port}");
            playFabLobbySystemSettings.Address = address;
            playFabLobbySystemSettings.Port = port;
        }

        /// <summary>
        /// Copies the stored address and port into the Mirror room manager and its transport.
        /// </summary>
        private void SetRoomManagerData()
        {
            evlemexNetworkRoomManager.networkAddress = playFabLobbySystemSettings.Address;
            evlemexNetworkRoomManager.Transport.Port = playFabLobbySystemSettings.Port;
        }

        #endregion

        #region Local Host Start
        /// <summary>
        /// With no active Mirror network this instance becomes host and advertises itself through
        /// discovery; otherwise it starts a client.
        /// </summary>
        public void StartLocalGame()
        {
            if (!ChechIfNetworkActive())
            {
                StartLocalHost();
            }
            else
                LoginToLocalHost();
        }

        private void StartLocalHost()
        {
            evlemexNetworkRoomManager.StartHost();
            evlemexNetworkDiscovery.AdvertiseServer();
        }

        private void LoginToLocalHost()
        {
            evlemexNetworkRoomManager.StartClient();
        }

        private bool ChechIfNetworkActive()
        {
            return evlemexNetworkRoomManager.isNetworkActive;
        }

        /// <summary>
        /// Sets the stored address as well as the room manager's, so a later StartOnlineGame sees a
        /// non-empty address and connects directly; the port is left unchanged.
        /// </summary>
        public void JoinDirectLobby(string ipAdress)
        {
            playFabLobbySystemSettings.Address = ipAdress;
            evlemexNetworkRoomManager.networkAddress = ipAdress;
            evlemexNetworkRoomManager.StartClient();
        }
        #endregion

        /// <summary>
        /// Builds five hex groups joined by dashes: the whole seconds since a fixed UTC start time,
        /// then four random values below 1000000000, each in upper-case hex without padding. For
        /// example, 255 seconds and a first random value of 10 give "FF-A-…".
        /// </summary>
        public string GenerateGUID()
        {
            System.Random random = new System.Random();
            DateTime startTime = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
            double secondsSinceStart = (DateTime.UtcNow - startTime).TotalSeconds;

            var result = string.Format("{0:X}", Convert.ToInt32(secondsSinceStart)) + "-"
                + string.Format("{0:X}", random.Next(1000000000)) + "-"
                + string.Format("{0:X}", random.Next(1000000000)) + "-"
                + string.Format("{0:X}", random.Next(1000000000)) + "-"
                + string.Format("{0:X}", random.Next(1000000000));

            Debug.Log(result);

            return result;
        }
    }
}
