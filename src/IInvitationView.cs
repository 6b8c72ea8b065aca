/*
 * Invitation view: visibility, hiding the invitation panel, and a callback receiving the inviting
 * entity and connection string.
 */
using PlayFab.Multiplayer;

namespace Evlemex.OpenCoop
{
    public interface IInvitationView
    {
        void Show();
        
        void Hide();

        void HideInvitationPanel();

        void LobbyInviteReceivedCallback(PFEntityKey invitingEntity, string connectionString);

    }
}
