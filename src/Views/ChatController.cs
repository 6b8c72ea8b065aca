/*
 * Connects the chat view to the chat system and, unless only Mirror is used, to the PlayFab party
 * network. Initialize subscribes to signals and events, switches to global chat and shows the
 * view. Dispose returns pooled messages, unsubscribes and hides the view. Incoming lobby signals
 * and PlayFab chat messages both end in OnMessageReceived, which spawns a pooled ChatMessage and
 * keeps it in messages until ClearMessages despawns it. Button handlers pass input to the chat
 * facade, while network signals and PlayFab events create, join or leave the chat network and post
 * join or leave notices.
 */
using System.Collections.Generic;
using Evlemex.UI;
using UnityEngine;
using Zenject;
using PlayFab.Party;
using Evlemex.OpenCoop.Views;
using Evlemex.OpenCoop.Signal;
using Evlemex.Signal;
using Evlemex.OpenCoop.PlayFab;
using Evlemex.OpenCoop.Services;

namespace Evlemex.OpenCoop.Views
{
    public class ChatController : MonoBehaviour, IChatController, IChatListener, IView
    {
        private IChatView chatView;
        private IChatSystemFacade chatSystemFacade;
        private ISignalSystemFacade signalSystemFacade;
        private ChatMessagePool<ChatMessage> chatMessagePool;

        /// <summary>
        /// Holds every message spawned from the pool, so that ClearMessages can return each one.
        /// </summary>
        private List<ChatMessage> messages = new List<ChatMessage>();
        /// <summary>
        /// Only assigned in SubscribeSignals when OnlyMirror is false, so the handlers that use it
        /// are only wired in that mode.
        /// </summary>
        private PlayFabMultiplayerManager playFabMultiplayerManager;

        /// <summary>
        /// Holds the last join or leave notice built by the helpers below.
        /// </summary>
        private string welcomeMessage = "";

        private IServices services;

        private PlayFabLobbySystemSettings playFabLobbySystemSettings;

        [Inject]
        public void Inject(IChatView chatView, IChatSystemFacade chatSystemFacade, ISignalSystemFacade signalSystemFacade, ChatMessagePool<ChatMessage> chatMessagePool, IServices services,
            PlayFabLobbySystemSettings playFabLobbySystemSettings)
        {
            this.chatView = chatView;
            this.chatSystemFacade = chatSystemFacade;
            this.signalSystemFacade = signalSystemFacade;
            this.chatMessagePool = chatMessagePool;
            this.services = services;
            this.playFabLobbySystemSettings = playFabLobbySystemSettings;
        }

        public void Initialize()
        {
            SubscribeSignals();

            // true selects global chat, the same as OnGlobalChatButton.
            chatSystemFacade.OnChangeChat(true);

            Show();
        }

        public void Dispose()
        {
            // Messages go back to the pool before the controller unsubscribes and hides the view.
            ClearMessages();

            UnsubscribeSignals();

            Hide();
        }

        private void SubscribeSignals()
        {
            signalSystemFacade.SubscribeSignal<LobbyMessageReceivedSignal>(OnMessageReceived);

            // PlayFab signals and manager events are only wired when chat is not limited to
            // Mirror.
            if(!playFabLobbySystemSettings.OnlyMirror)
            {
                signalSystemFacade.SubscribeSignal<CreateChatNetworkSignal>(OnCreateAndJoinNetwork);
                signalSystemFacade.SubscribeSignal<LeaveChatNetworkSignal>(OnLeaveNetwork);
                signalSystemFacade.SubscribeSignal<SendWelcomeMessageSignal>(SendWelcomeMessageSignal);

                playFabMultiplayerManager = PlayFabMultiplayerManager.Get();
                playFabMultiplayerManager.OnNetworkJoined += OnNetworkJoined;
                playFabMultiplayerManager.OnChatMessageReceived += OnPlayFabMessageReceived;
                playFabMultiplayerManager.OnNetworkLeft += OnNetworkLeft;
                playFabMultiplayerManager.OnRemotePlayerLeft += OnPlayerLeft;
            }
        }

        private void UnsubscribeSignals()
        {
            signalSystemFacade.UnsubscribeSignal<LobbyMessageReceivedSignal>(OnMessageReceived);

            // Must see the same OnlyMirror value as at subscription, because
            // playFabMultiplayerManager is only assigned there.
            if (!playFabLobbySystemSettings.OnlyMirror)
            {
                signalSystemFacade.UnsubscribeSignal<CreateChatNetworkSignal>(OnCreateAndJoinNetwork);
                signalSystemFacade.UnsubscribeSignal<LeaveChatNetworkSignal>(OnLeaveNetwork);
                signalSystemFacade.UnsubscribeSignal<SendWelcomeMessageSignal>(SendWelcomeMessageSignal);

                playFabMultiplayerManager.OnNetworkJoined -= OnNetworkJoined;
                playFabMultiplayerManager.OnNetworkLeft -= OnNetworkLeft;
                playFabMultiplayerManager.OnChatMessageReceived -= OnPlayFabMessageReceived;
                playFabMultiplayerManager.OnRemotePlayerLeft -= OnPlayerLeft;
            }
        }

        public void OnSendButton()
        {
            // In PlayFab mode the local PlayFab player is passed as sender; in Mirror-only mode
            // the facade is called without one.
            if (!playFabLobbySystemSettings.OnlyMirror)
            {
                chatSystemFacade.OnSend(chatView.GetMessage(), playFabMultiplayerManager.LocalPlayer);
            }
            else
            {
                chatSystemFacade.OnSend(chatView.GetMessage());
            }

            // The input is cleared after sending in either mode.
            chatView.ClearMessageInput();
        }

        public void OnTeamChatButton()
        {
            chatSystemFacade.OnChangeChat(false);
            chatView.SetTitle("Team chat");
        }

        public void OnGlobalChatButton()
        {
            chatSystemFacade.OnChangeChat(true);
            chatView.SetTitle("Global chat");
        }

        public void Show()
        {
            chatView.Show();
        }

        public void Hide()
        {
            chatView.Hide();
        }

        private void OnCreateAndJoinNetwork()
        {
            // A known NetworkId means a network already exists, so it is joined instead of
            // creating a new one.
            if (playFabMultiplayerManager.NetworkId != null)
            {
                chatSystemFacade.JoinNetwork(playFabMultiplayerManager.NetworkId);
            }
            else
            {
                chatSystemFacade.CreateAndJoinNetwork();
            }
        }

        private void OnLeaveNetwork()
        {
            Debug.LogError("[CHAT_CONTROLLER] OnLeaveNetwork");

            chatSystemFacade.LeaveNetwork();
        }

        private void OnNetworkJoined(object sender, string networkId)
        {
            Debug.LogError("[CHAT_CONTROLLER] OnNetworkJoined");

            chatSystemFacade.OnNetworkJoined();

            // The joined id is shown in the network box, which is then locked against editing.
            chatView.SetNetworkId(networkId);
            chatView.SetInputFiledReadOnly(true);
        }

        private void SendWelcomeMessageSignal()
        {
            // No notice is sent without a network, or when no remote players are there to receive
            // it.
            if (playFabMultiplayerManager.NetworkId == null)
            {
                return;
            }

            if (playFabMultiplayerManager.RemotePlayers.Count > 0)
            {
                OnPlayerJoinChat(" has joined the game", playFabMultiplayerManager.LocalPlayer);
            }
        }

        private void OnPlayerLeft(object sender, PlayFabPlayer player)
        {
            OnPlayerLeaveChat(" has left the game", player);
        }

        private void OnPlayerJoinChat(string status, PlayFabPlayer player)
        {
            welcomeMessage = CheckSteamName(status, player);
            // Join notices go out over PlayFab, while leave notices in OnPlayerLeaveChat are only
            // posted locally.
            chatSystemFacade.OnPlayFabSendMessage(welcomeMessage);
        }

        private void OnPlayerLeaveChat(string status, PlayFabPlayer player)
        {
            // Leave notices always use the PlayFab entity id, giving "The player " + id + " has
            // left the game".
            welcomeMessage = "The player " + player.EntityKey.Id + status;
            chatSystemFacade.OnLocalSendMessage(welcomeMessage);
        }

        private string CheckSteamName(string status, PlayFabPlayer player)
        {
            // When services are initialized the name comes from services.GetPlayerName();
            // otherwise the PlayFab entity id is used, e.g. "The player " + id + " has joined the
            // game".
            if (services.IsInitialized())
            {
                welcomeMessage = "The player " + services.GetPlayerName() + status;
            }
            else
            {
                welcomeMessage = "The player " + player.EntityKey.Id + status;
            }
            return welcomeMessage;
        }

        public void JoinNetwork()
        {
            // Joins whatever id is currently typed in the network box.
            playFabMultiplayerManager.JoinNetwork(chatView.GetNetworkId());
        }

        private void OnNetworkLeft(object sender, string networkId)
        {
            chatView.ClearNetworkInput();
            // Leaving a network empties the id box and returns all displayed messages to the pool.
            ClearMessages();
        }

        private void ClearMessages()
        {
            foreach (var message in messages)
            {
                chatMessagePool.Despawn(message);
            }

            messages.Clear();
        }

        private void OnPlayFabMessageReceived(object sender, PlayFabPlayer player, string message, ChatMessageType type)
        {
            // The PlayFab message is wrapped in the lobby signal type so both sources share one
            // display path; the message type is ignored.
            OnMessageReceived(new LobbyMessageReceivedSignal(message, player));
        }

        private void OnMessageReceived(LobbyMessageReceivedSignal lobbyMessageReceivedSignal)
        {
            // The pool builds the message view from the signal, and the view is tracked so it can
            // be despawned later.
            ChatMessage chatMessageView = chatMessagePool.Spawn(lobbyMessageReceivedSignal);

            messages.Add(chatMessageView);
        }
    }
}
