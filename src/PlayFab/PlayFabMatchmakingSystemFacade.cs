/*
 * Sealed pass-through to the injected IPlayFabMatchmakingSystem that covers its lifecycle
 * (Initialize, Dispose), starting a game, joining a ticket by id and fetching a ticket. GetTicket
 * hands on the caller's callback untouched, so the ticket result reaches the caller through that
 * callback rather than as a return value.
 */
using System;
using PlayFab.MultiplayerModels;

namespace Evlemex.OpenCoop.PlayFab
{
    public sealed class PlayFabMatchmakingSystemFacade : IPlayFabMatchmakingSystemFacade
    {
        private readonly IPlayFabMatchmakingSystem playFabMatchmakingSystem;

        public PlayFabMatchmakingSystemFacade(IPlayFabMatchmakingSystem playFabMatchmakingSystem)
        {
            this.playFabMatchmakingSystem = playFabMatchmakingSystem;
        }

        public void Initialize()
        {
            playFabMatchmakingSystem.Initialize();
        }

        public void Dispose()
        {
            playFabMatchmakingSystem.Dispose();
        }

        public void StartGame()
        {
            playFabMatchmakingSystem.StartGame();
        }

        public void JointToTicket(string ticketID)
        {
            playFabMatchmakingSystem.JointToTicket(ticketID);
        }

        public void GetTicket(string ticketID, Action<GetMatchmakingTicketResult> resultCallback)
        {
            playFabMatchmakingSystem.GetTicket(ticketID, resultCallback);
        }
    }
}
