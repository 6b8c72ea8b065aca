/*
 * Matchmaking facade with the same five members as the matchmaking system.
 */
using PlayFab.MultiplayerModels;
using System;

namespace Evlemex.OpenCoop.PlayFab
{
    public interface IPlayFabMatchmakingSystemFacade
    {
        void Initialize();

        void Dispose();
        void StartGame();
        void JointToTicket(string ticketID);
        /// <summary>
        /// The result is delivered through the callback rather than returned.
        /// </summary>
        void GetTicket(string ticketID, Action<GetMatchmakingTicketResult> resultCallback);
    }
}
