/*
 * Forwards start and stop of lobby-invite listening to IInvitationSystem, with the caller's
 * PFEntityKey passed through unchanged, so each stop should use the same key as its start.
 */
using PlayFab.Multiplayer;

namespace Evlemex.OpenCoop
{
    public class InvitationSystemFacade : IInvitationSystemFacade
    {
        private readonly IInvitationSystem invitationSystem;

        public InvitationSystemFacade(IInvitationSystem invitationSystem)
        {
            this.invitationSystem = invitationSystem;
        }
        public void StartListeningForLobbyInvites(PFEntityKey pFEntityKey)
        {
            invitationSystem.StartListeningForLobbyInvites(pFEntityKey);
        }

        public void StopListeningForLobbyInvites(PFEntityKey pFEntityKey)
        {
            invitationSystem.StopListeningForLobbyInvites(pFEntityKey);
        }
    }
}
