/*
 * Matchmaking contract: Initialize and Dispose lifecycle, starting a game, joining a ticket by id,
 * and fetching a ticket by id.
 */
using PlayFab.MultiplayerModels;
using System;
using UnityEngine;

namespace Evlemex.OpenCoop.PlayFab
{
    public interface IPlayFabMatchmakingSystem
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
