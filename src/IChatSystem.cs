/*
 * Chat system contract covering message sending, switching chat channel, and creating, joining or
 * leaving a chat network identified by a string id.
 */
using PlayFab.Party;

namespace Evlemex.OpenCoop
{
    public interface IChatSystem
    {
        void OnSend(string msg);
        void OnChangeChat(bool isGlobal);
        void OnNetworkJoined();
        void OnLocalSendMessage(string msg);
        void OnPlayFabSendMessage(string message);
        void CreateAndJoinNetwork();
        void JoinNetwork(string netID);
        void LeaveNetwork();
 
    }
}
