/*
 * Forwards every call, with its arguments unchanged, to IChatSystem, which holds all of the chat
 * behaviour.
 */
using PlayFab.Party;

namespace Evlemex.OpenCoop
{
	public class ChatSystemFacade : IChatSystemFacade
    {
		private readonly IChatSystem chatSystem;

		public ChatSystemFacade(IChatSystem chatSystem)
        {
            this.chatSystem = chatSystem;
        }

        /// <summary>
        /// The player argument is not passed on, so this overload does exactly what OnSend(msg)
        /// does.
        /// </summary>
        public void OnSend(string msg, PlayFabPlayer player)
        {
            chatSystem.OnSend(msg);
        }

        public void OnSend(string msg)
        {
            chatSystem.OnSend(msg);
        }

        public void OnChangeChat(bool isGlobal)
        {
            chatSystem.OnChangeChat(isGlobal);
        }

        public void OnNetworkJoined()
        {
            chatSystem.OnNetworkJoined();
        }

        public void OnLocalSendMessage(string message)
        {
            chatSystem.OnLocalSendMessage(message);
        }

        public void OnPlayFabSendMessage(string message)
        {
            chatSystem.OnPlayFabSendMessage(message);
        }

        public void CreateAndJoinNetwork()
        {
            chatSystem.CreateAndJoinNetwork();
        }

        public void JoinNetwork(string netID)
        {
            chatSystem.JoinNetwork(netID);
        }

        public void LeaveNetwork()
        {
            chatSystem.LeaveNetwork();
        }
    }
}
