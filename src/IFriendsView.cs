/*
 * Friends view contract: show or hide the view and toggle its main and add-friends panels.
 */
namespace Evlemex.OpenCoop
{
    public interface IFriendsView
    {
        void ShowView();
        void HideView();

        void SetPanelVisibility(bool visibility);
        void SetAddFriendsPanelVisibility(bool visibility); 
    }
}
