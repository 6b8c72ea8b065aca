/*
 * Starts or stops listening for lobby invites, keyed by a PlayFab multiplayer entity key.
 */
using PlayFab.Multiplayer;

namespace Evlemex.OpenCoop
{
    public interface IInvitationSystem
    {
        void StartListeningForLobbyInvites(PFEntityKey pFEntityKey);

        void StopListeningForLobbyInvites(PFEntityKey pFEntityKey);
    }
}
