/*
 * Starts and stops listening for lobby invites for a given entity key through the static
 * PlayFabMultiplayer API. The stored login settings are not used by either call.
 */
using PlayFab.Multiplayer;
using Evlemex.OpenCoop.PlayFab;

namespace Evlemex.OpenCoop
{
    public class InvitationSystem : IInvitationSystem
    {
        private readonly IPlayFabLoginSystemSettings playFabLoginSystemSettings;

        public InvitationSystem(IPlayFabLoginSystemSettings playFabLoginSystemSettings)
        {
            this.playFabLoginSystemSettings = playFabLoginSystemSettings;
        }

        /// <summary>
        /// A stop should pass the same entity key that its start used.
        /// </summary>
        public void StartListeningForLobbyInvites(PFEntityKey pFEntityKey)
        {
            PlayFabMultiplayer.StartListeningForLobbyInvites(pFEntityKey);
        }

        public void StopListeningForLobbyInvites(PFEntityKey pFEntityKey)
        {
            PlayFabMultiplayer.StopListeningForLobbyInvites(pFEntityKey);
        }
    }
}
