/*
 * Forwards the friends screen's button clicks to the injected IFriendsListener, which
 * FriendsController implements. Each handler uses a null-conditional call, so a click that arrives
 * before injection is ignored.
 */
using Evlemex.OpenCoop.Views;
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop
{
    public class FriendsViewInput : MonoBehaviour
    {
        private IFriendsListener friendsListener;

        [Inject]
        public void Inject(IFriendsListener friendsListener)
        {
            this.friendsListener = friendsListener;
        }

        public void OnExitInviteFriendViewClick()
        {
            friendsListener?.OnExitInviteFriendViewClick();
        }

        public void OnInviteFriendClick()
        {
            friendsListener?.OnInviteFriendClick();
        }

        public void OnRefreshClick()
        {
            friendsListener?.OnRefreshClick();
        }

        public void OnSendInviteFriendClick()
        {
            friendsListener?.OnSendInviteFriendClick();
        }

        public void OnExitFriendViewButton()
        {
            friendsListener?.OnExitFriendViewButton();
        }
    }
}
