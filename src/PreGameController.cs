/*
 * Runs the pre-game lobby screen in one of two modes, chosen by the OnlyMirror setting: a
 * Mirror-only room driven by signals, or a PlayFab lobby driven by static PlayFabMultiplayer
 * events. Initialize subscribes the handlers for the chosen mode and then either shows the view or
 * creates or reads a PlayFab lobby. Dispose undoes those subscriptions and returns every pooled
 * player entry. Each player is shown by a pooled UI entry kept in a dictionary, keyed by room
 * player for Mirror or by entity Id for PlayFab. In PlayFab mode, ready state and network id
 * travel between clients as lobby member properties. Start and Back presses from the view come
 * back through the listener methods.
 */
using System.Collections;
using System.Collections.Generic;
using Mirror;
using PlayFab;
using PlayFab.Multiplayer;
using PlayFab.Party;
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.OpenCoop.PlayFab;
using Evlemex.OpenCoop.Signal;
using Evlemex.OpenCoop.Views;
using Evlemex.OpenCoop.Keys;
using Evlemex.Signal;
using Evlemex.States;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Evlemex.OpenCoop
{
    public class PreGameController : MonoBehaviour, IPreGameController, IPreGameListener
    {
        private IPreGameView preGameView;

        private ISignalSystemFacade signalSystemFacade;
        private IRoot rootFacade;
        private IPlayFabLobbySystemFacade playFabLobbySystemFacade;
        private IPlayFabLobbySystemSettings playFabLobbySystemSettings;
        private IPlayFabLoginSystemSettings playFabLoginSystemSettings;
        private PreGameMirrorLobbyPlayerPool<PreGameMirrorLobbyPlayer> preGameMirrorPlayerPool;
        private PreGameLobbyPlayerPool<PreGameLobbyPlayer> preGamePlayFabPlayerPool;
        private EvlemexNetworkRoomManager evlemexNetworkRoomManager;

        /// <summary>
        /// Key of the member found to own the lobby. GetLobbyOwner writes it and UpdateNetworkId
        /// reads it to decide whose published network id to join.
        /// </summary>
        private PFEntityKey lobbyOwner;

        /// <summary>
        /// One pooled entry per connected Mirror room player, added on connect and removed on
        /// disconnect or in Dispose.
        /// </summary>
        private readonly Dictionary<EvlemexNetworkRoomPlayer, PreGameMirrorLobbyPlayer> mirrorPlayersDictionary = 
            new Dictionary<EvlemexNetworkRoomPlayer, PreGameMirrorLobbyPlayer>();
        /// <summary>
        /// One pooled entry per PlayFab lobby member, keyed by entity Id. Dictionary.Add throws if
        /// the same Id is added twice, so each member must arrive only once.
        /// </summary>
        private readonly Dictionary<string, PreGameLobbyPlayer>  playFabPlayersDictionary = 
            new Dictionary<string, PreGameLobbyPlayer>();

        /// <summary>
        /// Lets the welcome-message signal fire only on the first lobby update this controller
        /// receives.
        /// </summary>
        private bool hasJoinedToChat;

        /// <summary>
        /// Zenject method injection. It only stores the dependencies, and every other method relies
        /// on these fields being set.
        /// </summary>
        [Inject]
        public void Inject(
            IPreGameView preGameView,
            ISignalSystemFacade signalSystemFacade,
            IRoot rootFacade,
            PreGameMirrorLobbyPlayerPool<PreGameMirrorLobbyPlayer> preGamePlayerPool,
            PreGameLobbyPlayerPool<PreGameLobbyPlayer> preGameLobbyPlayerPool,
            EvlemexNetworkRoomManager evlemexNetworkRoomManager,
            IPlayFabLobbySystemFacade playFabLobbySystemFacade,
            IPlayFabLoginSystemSettings playFabLoginSystemSettings,
            IPlayFabLobbySystemSettings playFabLobbySystemSettings)
        {
            this.preGameView = preGameView;
            
            this.signalSystemFacade = signalSystemFacade;
            this.rootFacade = rootFacade;

            this.preGameMirrorPlayerPool = preGamePlayerPool;
            this.preGamePlayFabPlayerPool = preGameLobbyPlayerPool;

            this.evlemexNetworkRoomManager = evlemexNetworkRoomManager;

            this.playFabLobbySystemFacade = playFabLobbySystemFacade;
            this.playFabLobbySystemSettings = playFabLobbySystemSettings;
            this.playFabLoginSystemSettings = playFabLoginSystemSettings;
        }

        /// <inheritdoc />
        public void Initialize()
        {
            // The same flag is read again in Dispose, UnsubscribeSignals and the button handlers,
            // so it must stay the same while this controller is live or the wrong set of handlers
            // would be removed.
            if (playFabLobbySystemSettings.OnlyMirror)
            {
                SubscribeMirrorSignals();
                HandleMirror();
            }
            else
            {
                // Subscribing before HandlePlayFab lets the completion of a lobby created there
                // reach OnLobbyCreateAndJoinCompleted.
                SubscribePlayFabSignals();
                HandlePlayFab();
            }
        }

        private void HandleMirror()
        {
            // Mirror mode has no friends list, and the address shown is the room manager's network
            // address rather than a lobby Id.
            preGameView.HideFriendsPanel();
            preGameView.SetLobbyAddress(evlemexNetworkRoomManager.networkAddress);
            preGameView.Show();
        }

        private void HandlePlayFab()
        {
            // With no current lobby this player is the creator, and the view is shown later from
            // OnLobbyCreateAndJoinCompleted. Otherwise an existing lobby was joined, and its
            // members are read at once.
            if (playFabLobbySystemFacade.GetCurrentLobby() == null)
            {
                playFabLobbySystemFacade.CreateLobby();
            }
            else
            {
                InitializePlayers(playFabLobbySystemFacade.GetCurrentLobby());
            }
        }

        private void SubscribeMirrorSignals()
        {
            signalSystemFacade.SubscribeSignal<AllPlayersReadySignal>(OnAllPlayersReady);
            // Both handlers take the same signal: the first adds an entry for every player, and
            // the second waits for the local host player and then unsubscribes itself.
            signalSystemFacade.SubscribeSignal<PlayerConnectedToPreGameSignal>(OnPlayerConnectedToPreGame);
            signalSystemFacade.SubscribeSignal<PlayerConnectedToPreGameSignal>(OnPlayerConnectedToPreGameHost);
            signalSystemFacade.SubscribeSignal<PlayerDisconnectedFromPreGameSignal>(OnPlayerDisconnectedFromPreGame);
            signalSystemFacade.SubscribeSignal<PlayerReadyStatusChangedSignal>(OnPlayerReadyStatusChanged);
            signalSystemFacade.SubscribeSignal<DisconnectedFromPreGameSignal>(OnDisconnectedFromPreGame);
        }

        private void SubscribePlayFabSignals()
        {
            signalSystemFacade.SubscribeSignal<AllPlayersReadySignal>(OnAllPlayersReady);
            // These are static PlayFab events, so each += needs the matching -= in
            // UnsubscribeSignals or the handlers outlive this controller.
            PlayFabMultiplayer.OnLobbyMemberAdded += OnLobbyMemberAdded;
            PlayFabMultiplayer.OnLobbyMemberRemoved += OnLobbyMemberRemoved;
            PlayFabMultiplayer.OnLobbyCreateAndJoinCompleted += OnLobbyCreateAndJoinCompleted;
            PlayFabMultiplayer.OnLobbyUpdated += OnLobbyUpdated;
            PlayFabMultiplayer.OnMatchmakingTicketStatusChanged += OnMatchmakingTicketStatusChangedCallback;
            signalSystemFacade.SubscribeSignal<SendNetworkIdSignal>(OnSendNetworkId);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Unsubscribing first keeps late events from touching entries that are despawned
            // below.
            UnsubscribeSignals();

            if (!playFabLobbySystemSettings.OnlyMirror)
            {
                foreach (PreGameLobbyPlayer playFabPlayer in playFabPlayersDictionary.Values)
                {
                    // Removing the click listener before despawning keeps a reused pooled entry
                    // from calling back into this controller.
                    playFabPlayer.RemoveListenerOnClickPlayerStatusChange(OnLocalPlayerStatusChanged);
                    preGamePlayFabPlayerPool.Despawn(playFabPlayer);
                }
                playFabPlayersDictionary.Clear();
            }
            else
            {
                foreach (PreGameMirrorLobbyPlayer mirrorPlayer in mirrorPlayersDictionary.Values)
                {
                    preGameMirrorPlayerPool.Despawn(mirrorPlayer);
                }
                mirrorPlayersDictionary.Clear();
            }

            preGameView.Hide();
        }

        private void UnsubscribeSignals()
        {
            // The network discovery's subscriptions are released in both modes.
            evlemexNetworkRoomManager.EvlemexNetworkDiscovery.UnsubscribeSignals();

            signalSystemFacade.UnsubscribeSignal<AllPlayersReadySignal>(OnAllPlayersReady);
            
            if (playFabLobbySystemSettings.OnlyMirror)
            {
                signalSystemFacade.UnsubscribeSignal<PlayerConnectedToPreGameSignal>(OnPlayerConnectedToPreGame);
                signalSystemFacade.UnsubscribeSignal<PlayerConnectedToPreGameSignal>(OnPlayerConnectedToPreGameHost);
                signalSystemFacade.UnsubscribeSignal<PlayerDisconnectedFromPreGameSignal>(OnPlayerDisconnectedFromPreGame);
                signalSystemFacade.UnsubscribeSignal<PlayerReadyStatusChangedSignal>(OnPlayerReadyStatusChanged);
                signalSystemFacade.UnsubscribeSignal<DisconnectedFromPreGameSignal>(OnDisconnectedFromPreGame);
            }
            else
            {
                // This handler is subscribed only after a successful lobby create, but the
                // unsubscribe is made in every PlayFab case.
                signalSystemFacade.UnsubscribeSignal<PlayFabLogin_RequestServerSignal>(OnRequestServer);
                PlayFabMultiplayer.OnLobbyMemberAdded -= OnLobbyMemberAdded;
                PlayFabMultiplayer.OnLobbyMemberRemoved -= OnLobbyMemberRemoved;
                PlayFabMultiplayer.OnLobbyCreateAndJoinCompleted -= OnLobbyCreateAndJoinCompleted;
                PlayFabMultiplayer.OnLobbyUpdated -= OnLobbyUpdated;
                PlayFabMultiplayer.OnMatchmakingTicketStatusChanged -= OnMatchmakingTicketStatusChangedCallback;
                signalSystemFacade.UnsubscribeSignal<SendNetworkIdSignal>(OnSendNetworkId);
            }
        }

        /// <summary>
        /// Builds the UI for a lobby that was joined rather than created.
        /// </summary>
        private void InitializePlayers(Lobby lobby)
        {
            preGameView.SetLobbyAddress(lobby.Id);
            foreach (PFEntityKey member in lobby.GetMembers())
            {
                // Each entry is added before the owner, local-player and ready-status steps,
                // because all three look the member up in the dictionary.
                playFabPlayersDictionary.Add(member.Id, preGamePlayFabPlayerPool.Spawn(member));
                GetLobbyOwner(lobby, member);
                GetLocalPlayer(member);
                UpdateReadyStatus(member, lobby);
                
            }

            // This must run after the loop, because it reads lobbyOwner, which GetLobbyOwner sets
            // while walking the members.
            UpdateNetworkId(lobby);
            preGameView.Show();
        }

        private void OnLobbyMemberAdded(Lobby lobby, PFEntityKey member)
        {
            Debug.Log($"[PreGameController] Player joined lobby: {member.Id}");
            // A member Id that is already present makes Add throw before the player count is
            // refreshed.
            playFabPlayersDictionary.Add(member.Id, preGamePlayFabPlayerPool.Spawn(member));
            playFabLobbySystemFacade.UpdatePlayersCount();
        }

        private void OnLobbyMemberRemoved(Lobby lobby, PFEntityKey member, LobbyMemberRemovedReason reason)
        {
            Debug.Log($"[PreGameController] Player left lobby: {member.Id}");
            // Members with no entry are ignored.
            if (playFabPlayersDictionary.TryGetValue(member.Id, out PreGameLobbyPlayer playFabPlayer))
            {
                // As in Dispose, a reused entry must no longer toggle this controller's status.
                playFabPlayer.RemoveListenerOnClickPlayerStatusChange(OnLocalPlayerStatusChanged);
                preGamePlayFabPlayerPool.Despawn(playFabPlayer);

                // Ownership is re-checked against the local player, so if ownership has passed to
                // this client, its entry is marked as owner.
                GetLobbyOwner(lobby, playFabLoginSystemSettings.PFEntityKey);
                playFabPlayersDictionary.Remove(member.Id);
            }
        }

        private void OnLobbyCreateAndJoinCompleted(Lobby lobby, int result)
        {
            // A failed create has no lobby to show: the player goes back to the menu.
            if (result != LobbyError.Success)
            {
                OnDisconnectedFromPreGame();
                return;
            }

            // Only the client that created the lobby answers server requests, so only it writes
            // the address and port into the lobby data.
            signalSystemFacade.SubscribeSignal<PlayFabLogin_RequestServerSignal>(OnRequestServer);

            // In PlayFab mode only the creator sees Start. OnAllPlayersReady decides whether the
            // button can be pressed.
            preGameView.SetStartButton(true);
            preGameView.SetLobbyAddress(lobby.Id);

            // Both calls look up the local member in the dictionary, so its entry must already
            // have been added by OnLobbyMemberAdded; otherwise the dictionary indexer throws
            // KeyNotFoundException.
            GetLocalPlayer(playFabLoginSystemSettings.PFEntityKey);
            GetLobbyOwner(lobby, playFabLoginSystemSettings.PFEntityKey);
            preGameView.Show();
        }

        private void GetLocalPlayer(PFEntityKey member)
        {
            // The local player is the member whose Id matches the logged-in entity Id. Only that
            // entry gets the click listener, so a player can toggle only its own status.
            if (member.Id.Equals(playFabLoginSystemSettings.PlayFabAuthenticationContext.EntityId))
            {
                playFabPlayersDictionary[member.Id].UpdateLocalPlayer();

                playFabPlayersDictionary[member.Id].AddListenerOnClickPlayerStatusChange(OnLocalPlayerStatusChanged);
            }
        }

        private void OnLocalPlayerStatusChanged()
        {
            // Flips the local entry's status and publishes it. For example, false becomes true,
            // and "True" is written under READY_STATUS, which other clients read back in
            // UpdateReadyStatus.
            playFabPlayersDictionary[playFabLoginSystemSettings.PlayFabAuthenticationContext.EntityId].SetStatus(!playFabPlayersDictionary[playFabLoginSystemSettings.PlayFabAuthenticationContext.EntityId].ReadyStatus);
            Dictionary<string, string> properties = new Dictionary<string, string>
            {
                { Keys.Keys.Lobby.READY_STATUS, playFabPlayersDictionary[playFabLoginSystemSettings.PlayFabAuthenticationContext.EntityId].ReadyStatus.ToString() },
                { Keys.Keys.PlayFab.PLAYFAB_ID, playFabLoginSystemSettings.PlayFabAuthenticationContext.PlayFabId },
                { Keys.Keys.PlayFab.NETWORK_ID, PlayFabMultiplayerManager.Get().NetworkId }
            };

            // The network id is sent with the status so that joining members can find it on the
            // owner.
            playFabLobbySystemFacade.UpdateMemberProperties(properties);
        }
        private void OnLocalPlayerNetworkChanged()
        {
            // Sends at most one update, and only when the local player already has an entry;
            // otherwise nothing is sent.
            foreach (string playerId in playFabPlayersDictionary.Keys)
            {
                if (playerId.Equals(playFabLoginSystemSettings.PlayFabAuthenticationContext.EntityId))
                {
                    Dictionary<string, string> properties = new Dictionary<string, string>
                    {
                        { Keys.Keys.PlayFab.NETWORK_ID, PlayFabMultiplayerManager.Get().NetworkId }
                    };

                    playFabLobbySystemFacade.UpdateMemberProperties(properties);
                }
            }
        }

        private void RefreshPlayerStatus(PFEntityKey player, bool status)
        {
            // The TryGetValue result is not checked, so the member must already have an entry.
            playFabPlayersDictionary.TryGetValue(player.Id, out PreGameLobbyPlayer playFabPlayer);
            playFabPlayer.SetStatus(status);
        }

        private void OnLobbyUpdated(Lobby lobby, bool ownerUpdated, bool maxMembersUpdated, bool accessPolicyUpdated, bool membershipLockUpdated, IList<string> updatedSearchPropertyKeys, IList<string> updatedLobbyPropertyKeys, IList<LobbyMemberUpdateSummary> memberUpdates)
        {
            Debug.Log("[PreGameController] OnLobbyUpdated");
            // Each member whose properties changed has its ready status read again from the lobby.
            foreach (LobbyMemberUpdateSummary member in memberUpdates)
            {
                UpdateReadyStatus(member.Member, lobby);
            }

            if (ownerUpdated)
            {
                GetLobbyOwner(lobby, playFabLoginSystemSettings.PFEntityKey);
            }

            // The welcome message fires once per controller; the flag is not reset in this class.
            if (!hasJoinedToChat)
            {
                signalSystemFacade.FireSignal<SendWelcomeMessageSignal>();
                hasJoinedToChat = true;
            }
        }

        private void UpdateReadyStatus(PFEntityKey member, Lobby lobby)
        {
            // A missing READY_STATUS property gives null, which counts as not ready. "True" and
            // "False" parse regardless of case, and any other text makes bool.Parse throw
            // FormatException.
            lobby.GetMemberProperties(member).TryGetValue(Keys.Keys.Lobby.READY_STATUS, out string readyStatus);
            RefreshPlayerStatus(member, readyStatus != null && bool.Parse(readyStatus));
        }

        private void UpdateNetworkId(Lobby lobby)
        {
            // Reads the network id the owner published in its member properties. Joining is
            // skipped when this client is already in a network or when the owner has not published
            // an id yet.
            lobby.GetMemberProperties(lobbyOwner).TryGetValue(Keys.Keys.PlayFab.NETWORK_ID, out string networkId);
            if (PlayFabMultiplayerManager.Get().NetworkId != null)
            {
                Debug.LogError($"Already connected to Network {PlayFabMultiplayerManager.Get().NetworkId}");
                return;
            }
            if (networkId == null)
            {
                Debug.LogError($"Trying connect to NULL");
                return;
            }
            PlayFabMultiplayerManager.Get().JoinNetwork(networkId);
        }

        private void GetLobbyOwner(Lobby lobby, PFEntityKey member)
        {
            // Only the given member is compared with the owner; when they differ nothing changes,
            // and lobbyOwner keeps its earlier value.
            lobby.TryGetOwner(out PFEntityKey owner);

            if (owner.Id.Equals(member.Id))
            {
                playFabPlayersDictionary[member.Id].UpdateOwner();
                lobbyOwner = member;
                
            }
        }

        private void OnRequestServer(PlayFabLogin_RequestServerSignal requestServerSignal)
        {
            // Lobby data holds string pairs, so the port is turned into text before the facade
            // writes both values.
            Dictionary<string, string> properties = new Dictionary<string, string>
            {
                { Keys.Keys.Lobby.ADDRESS, requestServerSignal.Address },
                { Keys.Keys.Lobby.PORT, requestServerSignal.Port.ToString() },
            };
            OnServerRequested(properties);
        }

        private void OnServerRequested(IDictionary<string, string> lobbyProperties)
        {
            playFabLobbySystemFacade.UpdateLobbyData(lobbyProperties);
        }

        private void OnSendNetworkId(SendNetworkIdSignal sendNetworkIdSignal)
        {
            OnLocalPlayerNetworkChanged();
        }

        private void OnPlayerConnectedToPreGame(PlayerConnectedToPreGameSignal playerConnectedToPreGameSignal)
        {
            // Add throws if the same room player connects again without a disconnect in between.
            mirrorPlayersDictionary.Add(playerConnectedToPreGameSignal.EvlemexNetworkRoomPlayer, preGameMirrorPlayerPool.Spawn(playerConnectedToPreGameSignal.EvlemexNetworkRoomPlayer));
        }

        private void OnPlayerConnectedToPreGameHost(PlayerConnectedToPreGameSignal playerConnectedToPreGameSignal)
        {
            // Only the host's own local player turns Start on. The handler then removes itself, so
            // later connections skip this check.
            if (playerConnectedToPreGameSignal.EvlemexNetworkRoomPlayer.isServer && playerConnectedToPreGameSignal.EvlemexNetworkRoomPlayer.isLocalPlayer)
            {
                signalSystemFacade.UnsubscribeSignal<PlayerConnectedToPreGameSignal>(OnPlayerConnectedToPreGameHost);

                preGameView.SetStartButton(true);
            }
        }

        private void OnPlayerDisconnectedFromPreGame(PlayerDisconnectedFromPreGameSignal playerDisconnectedFromPreGameSignal)
        {
            if (mirrorPlayersDictionary.TryGetValue(playerDisconnectedFromPreGameSignal.EvlemexNetworkRoomPlayer, out PreGameMirrorLobbyPlayer preGameLobbyPlayer))
            {
                preGameMirrorPlayerPool.Despawn(preGameLobbyPlayer);
                mirrorPlayersDictionary.Remove(playerDisconnectedFromPreGameSignal.EvlemexNetworkRoomPlayer);
                // In PlayFab mode the entry is removed silently. Only Mirror mode posts a leave
                // message, naming the player by netId, for example "The player 3 has left the
                // game".
                if (!playFabLobbySystemSettings.OnlyMirror)
                    return;
                string message = $"The player {playerDisconnectedFromPreGameSignal.EvlemexNetworkRoomPlayer.netId.ToString()} has left the game";
                signalSystemFacade.FireSignal(new LobbyMessageReceivedSignal(message, playerDisconnectedFromPreGameSignal.EvlemexNetworkRoomPlayer));
            }
        }

        private void OnPlayerReadyStatusChanged(PlayerReadyStatusChangedSignal playerReadyStatusChangedSignal)
        {
            if (mirrorPlayersDictionary.TryGetValue(playerReadyStatusChangedSignal.EvlemexNetworkRoomPlayer, out PreGameMirrorLobbyPlayer lobbyPlayer))
            {
                // The pool, not this controller, applies the new ready status to the entry.
                preGameMirrorPlayerPool.OnReadyStatusChanged(playerReadyStatusChangedSignal.ReadyStatus, lobbyPlayer);
            }
        }

        private void OnMatchmakingTicketStatusChangedCallback(MatchmakingTicket ticket)
        {
            Debug.Log($"[PreGameController] TicketStatusChanged {ticket.Status}");
            // Matched is the only ticket status acted on. It changes the room manager's scene with
            // no scene argument, unlike the Mirror start button.
            if (ticket.Status == MatchmakingTicketStatus.Matched)
            {
                evlemexNetworkRoomManager.ServerChangeScene();
            }
        }

        private void OnDisconnectedFromPreGame()
        {
            // The current root state is completed first, then the offline scene starts loading
            // asynchronously; the operation is stored in Mirror's
            // NetworkManager.loadingSceneAsync.
            rootFacade.CompleteCurrentState();
            NetworkManager.loadingSceneAsync = SceneManager.LoadSceneAsync(evlemexNetworkRoomManager.offlineScene);
        }

        private void OnAllPlayersReady(AllPlayersReadySignal allPlayersReadySignal)
        {
            // Start can be pressed only while the signal reports that all players are ready;
            // whether the button is visible is set separately through SetStartButton.
            preGameView.SetStartButtonInteractable(allPlayersReadySignal.AllPlayersReady);
        }
        
        /// <inheritdoc />
        public void OnStartGameButton()
        {
            // The Mirror host moves every player straight to GameplayScene, while PlayFab mode
            // hands the start to the lobby facade.
            if (playFabLobbySystemSettings.OnlyMirror)
            {
                evlemexNetworkRoomManager.ServerChangeScene(evlemexNetworkRoomManager.GameplayScene);
            }
            else
            {
                playFabLobbySystemFacade.StartOnlineGame();
            }
        }

        /// <inheritdoc />
        public void OnBackButton()
        {
            if (playFabLobbySystemSettings.OnlyMirror)
            {
                // Stopping the host ends the Mirror session; PlayFab mode leaves the lobby
                // instead.
                evlemexNetworkRoomManager.StopHost();
            }
            else
            {
                playFabLobbySystemFacade.LeaveLobby();
            }
        }

        /// <inheritdoc />
        public void OnFriendsButton()
        {
            signalSystemFacade.FireSignal<ShowFriendsViewSignal>();
        }

        /// <summary>
        /// Unity calls this on quit. It leaves the PlayFab lobby whichever mode is active.
        /// </summary>
        private void OnApplicationQuit()
        {
            playFabLobbySystemFacade.LeaveLobby();
        }
    }
}
