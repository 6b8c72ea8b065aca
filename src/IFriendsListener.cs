/*
 * Friends UI callbacks: refresh the list, open, send from, or exit the invite view, and exit.
 */
namespace Evlemex.OpenCoop
{
    public interface IFriendsListener
    {
        void OnRefreshClick();

        void OnInviteFriendClick();

        void OnSendInviteFriendClick();

        void OnExitInviteFriendViewClick();

        void OnExitFriendViewButton();

    }
}
