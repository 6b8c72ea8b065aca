/*
 * Shows and hides the parts of the friends screen by activating their GameObjects: the whole view,
 * its list panel and the add-friend panel, each on request from the controller.
 */
using Evlemex.OpenCoop.Views;
using Evlemex.UI;
using UnityEngine;

namespace Evlemex.OpenCoop
{
    public class FriendsView : View, IFriendsView
    {
        [Header("FriendsView")]
        [SerializeField]
        private Transform view = default;
        [SerializeField]
        private Transform viewPanel = default;
        [SerializeField]
        private Transform addFriendsPanel;

        public void HideView()
        {
            view.gameObject.SetActive(false);
        }

        public void ShowView()
        {
            view.gameObject.SetActive(true);
        }

        /// <summary>
        /// Kept separate from ShowView so the list panel can close while the view root stays
        /// active.
        /// </summary>
        public void SetPanelVisibility(bool value)
        {
            viewPanel.gameObject.SetActive(value);
        }

        public void SetAddFriendsPanelVisibility(bool value)
        {
            addFriendsPanel.gameObject.SetActive(value);
        }
    }
}
