/*
 * Button callbacks for the chat UI: send, and switch to team or global chat.
 */
namespace Evlemex.OpenCoop
{
    public interface IChatListener
    {
        void OnSendButton();
        void OnTeamChatButton();
        void OnGlobalChatButton();
    }

}
