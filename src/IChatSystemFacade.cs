/*
 * Facade over the chat system with the same members, plus an OnSend overload that also takes a
 * PlayFabPlayer.
 */
using PlayFab.Party;

namespace Evlemex.OpenCoop
{
    public interface IChatSystemFacade
    {
        /// <summary>
        /// Overload receiving a PlayFabPlayer alongside the message text.
        /// </summary>
        void OnSend(string msg, PlayFabPlayer player);
        void OnSend(string msg);
        void OnChangeChat(bool isGlobal);
        void OnNetworkJoined();

        void OnLocalSendMessage(string message);
        void OnPlayFabSendMessage(string message);

        void CreateAndJoinNetwork();
        void JoinNetwork(string netID);
        
        void LeaveNetwork();
        
    }
}
