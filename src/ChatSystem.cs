/*
 * Routes lobby chat in one of two ways, chosen by the OnlyMirror setting. When OnlyMirror is set,
 * a sent message becomes a LobbyMessageSentSignal on the signal bus. Otherwise the message goes
 * through a PlayFab Party network. The constructor takes the PlayFabMultiplayerManager singleton
 * once, and network create, join and leave calls go straight to it. After a network is joined,
 * OnNetworkJoined fires SendNetworkIdSignal. A message can only go out over PlayFab while the
 * manager holds a network id.
 */
using PlayFab.Party;
using Evlemex.OpenCoop.PlayFab;
using Evlemex.OpenCoop.Signal;
using Evlemex.Signal;

namespace Evlemex.OpenCoop
{
    public class ChatSystem : IChatSystem
    {
        private readonly ISignalSystemFacade signalSystemFacade;
        private PlayFabLobbySystemSettings playFabLobbySystemSettings;
        private PlayFabMultiplayerManager playFabMultiplayerManager;

        public ChatSystem(ISignalSystemFacade signalSystemFacade, PlayFabLobbySystemSettings playFabLobbySystemSettings)
        {
            this.signalSystemFacade = signalSystemFacade;
            this.playFabLobbySystemSettings = playFabLobbySystemSettings;

            // Fetched once here, so every later call uses the manager that exists when this system
            // is constructed.
            playFabMultiplayerManager = PlayFabMultiplayerManager.Get();
        }

        public void CreateAndJoinNetwork()
        {
            playFabMultiplayerManager.CreateAndJoinNetwork();
        }

        public void LeaveNetwork()
        {
            playFabMultiplayerManager.LeaveNetwork();
        }

        public void OnNetworkJoined()
        {
            signalSystemFacade.FireSignal<SendNetworkIdSignal>();
        }

        public void OnSend(string msg)
        {
            if(playFabLobbySystemSettings.OnlyMirror == true)
            {
                signalSystemFacade.FireSignal<LobbyMessageSentSignal>(new LobbyMessageSentSignal(msg));
            }

            // If no network id is set yet, because no network has been created or joined, the
            // message is dropped with no signal and no error.
            if(playFabLobbySystemSettings.OnlyMirror == false && CheckNetworkId())
            {
                OnPlayFabSendMessage(msg);
                // The local echo fires the same received signal that remote messages produce, with
                // LocalPlayer as the sender.
                OnLocalSendMessage(msg);
            }
            
        }

        public void OnChangeChat(bool isGlobal)
        {
            signalSystemFacade.FireSignal<ChangeChatSignal>(new ChangeChatSignal(isGlobal));
        }

        public void JoinNetwork(string netID)
        {
            playFabMultiplayerManager.JoinNetwork(netID);
        }

        public void OnLocalSendMessage(string message)
        {
            signalSystemFacade.FireSignal<LobbyMessageReceivedSignal>(new LobbyMessageReceivedSignal(message, playFabMultiplayerManager.LocalPlayer));
        }

        public void OnPlayFabSendMessage(string message)
        {
            // Sends to every player in RemotePlayers at the moment of the call.
            playFabMultiplayerManager.SendChatMessage(message, playFabMultiplayerManager.RemotePlayers);
        }

        /// <summary>
        /// Returns true once the manager holds any non-null NetworkId.
        /// </summary>
        private bool CheckNetworkId()
        {
            if(playFabMultiplayerManager.NetworkId != null)
            {
                return true;
            }

            return false;
        }
    }
}
