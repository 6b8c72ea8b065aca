/*
 * Chat view contract: show and hide, read and clear the message and network id inputs, set the
 * title, and toggle read-only input.
 */
namespace Evlemex.OpenCoop
{
    public interface IChatView
    {
        void Show();

        void Hide();

        string GetMessage();

        void ClearMessageInput();

        void ClearNetworkInput();

        void SetTitle(string title);

        void SetNetworkId(string netID);

        void SetInputFiledReadOnly(bool isReadOnly);
        string GetNetworkId();
    }
}
