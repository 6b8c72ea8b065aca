/*
 * Shows the panel for one incoming lobby invitation, filling in the inviter's entity ID and
 * clearing the name text. Hide also hides this panel, so an invitation is not left open when the
 * view closes.
 */
using PlayFab.Multiplayer;
using Evlemex.UI;
using TMPro;
using UnityEngine;

// https://docs.microsoft.com/en-us/gaming/playfab/features/multiplayer/lobby/invites
namespace Evlemex.OpenCoop
{
    public class InvitationView : View, IInvitationView
    {
        [SerializeField]
        private GameObject invitationPanel = null;
        [SerializeField]
        private TextMeshProUGUI invitingPlayerName = null;
        [SerializeField]
        private TextMeshProUGUI invitingPlayerID = null;

        public override void Hide()
        {
            base.Hide();
            HideInvitationPanel();
        }

        public void ShowInvitationPanel()
        {
            invitationPanel.SetActive(true);
        }

        public void HideInvitationPanel()
        {
            invitationPanel.SetActive(false);
        }

        public void LobbyInviteReceivedCallback(PFEntityKey invitingEntity, string connectionString)
        {
            invitingPlayerName.text = "";
            invitingPlayerID.text = invitingEntity.Id;
            ShowInvitationPanel();
        }
    }
}
