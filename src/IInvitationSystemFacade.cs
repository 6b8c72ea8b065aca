/*
 * Facade with the invitation system's start and stop listening pair, both taking a PFEntityKey.
 */
using PlayFab.Multiplayer;

namespace Evlemex.OpenCoop
{
    public interface IInvitationSystemFacade
    {
        void StartListeningForLobbyInvites(PFEntityKey pFEntityKey);

        void StopListeningForLobbyInvites(PFEntityKey pFEntityKey);

    }
}
