using System;
using PlayFab;
using PlayFab.MultiplayerModels;
using UnityEngine;
using MatchmakingTicket = PlayFab.Multiplayer.MatchmakingTicket;
using PlayFabMultiplayer = PlayFab.Multiplayer.PlayFabMultiplayer;

namespace Evlemex.OpenCoop.PlayFab
{
    /// <summary>
    /// Matchmaking tickets on one queue for the logged-in player. A matched ticket is announced by
    /// PlayFabMultiplayer.OnMatchmakingTicketStatusChanged, which PreGameController turns into a
    /// server scene change; this system only logs it.
    /// </summary>
    public class PlayFabMatchmakingSystem : IPlayFabMatchmakingSystem
    {
        /// <summary>
        /// Creating, joining and reading a ticket all name this queue, so a ticket is only found on
        /// the queue it was created on.
        /// </summary>
        private const string QueueName = "OpenCoopQueue";
        /// <summary>
        /// The service cancels a ticket that finds no match within 120 seconds.
        /// </summary>
        private const int GiveUpAfterSeconds = 120;

        private readonly IPlayFabLoginSystemSettings playFabLoginSystemSettings;

        public PlayFabMatchmakingSystem(IPlayFabLoginSystemSettings playFabLoginSystemSettings)
        {
            this.playFabLoginSystemSettings = playFabLoginSystemSettings;
        }

        public void Initialize()
        {
            // The event is static, so every Initialize needs a matching Dispose. Otherwise the
            // handler keeps this instance alive and logs each change once per extra subscription.
            PlayFabMultiplayer.OnMatchmakingTicketStatusChanged += OnMatchmakingTicketStatusChanged;
        }

        public void Dispose()
        {
            PlayFabMultiplayer.OnMatchmakingTicketStatusChanged -= OnMatchmakingTicketStatusChanged;
        }

        public void StartGame()
        {
            var request = new CreateMatchmakingTicketRequest
            {
                AuthenticationContext = playFabLoginSystemSettings.PlayFabAuthenticationContext,
                Creator = CreateLocalPlayer(),
                GiveUpAfterSeconds = GiveUpAfterSeconds,
                QueueName = QueueName
            };
            // Only the ticket id is logged and nothing hands it back, so other members must learn
            // it elsewhere before calling JointToTicket.
            PlayFabMultiplayerAPI.CreateMatchmakingTicket(request,
                result => Debug.Log($"[PlayFabMatchmakingSystem] Ticket created: {result.TicketId}"), OnError);
        }

        public void JointToTicket(string ticketID)
        {
            var request = new JoinMatchmakingTicketRequest
            {
                AuthenticationContext = playFabLoginSystemSettings.PlayFabAuthenticationContext,
                Member = CreateLocalPlayer(),
                QueueName = QueueName,
                TicketId = ticketID
            };
            PlayFabMultiplayerAPI.JoinMatchmakingTicket(request,
                result => Debug.Log($"[PlayFabMatchmakingSystem] Joined ticket: {ticketID}"), OnError);
        }

        /// <summary>
        /// resultCallback runs only on success. A failed request is only logged, so the caller
        /// hears nothing.
        /// </summary>
        public void GetTicket(string ticketID, Action<GetMatchmakingTicketResult> resultCallback)
        {
            var request = new GetMatchmakingTicketRequest
            {
                AuthenticationContext = playFabLoginSystemSettings.PlayFabAuthenticationContext,
                QueueName = QueueName,
                TicketId = ticketID
            };
            PlayFabMultiplayerAPI.GetMatchmakingTicket(request, resultCallback, OnError);
        }

        /// <summary>
        /// Reads the login's authentication context, so every request here needs a completed login.
        /// Without one this throws before any request is sent.
        /// </summary>
        private MatchmakingPlayer CreateLocalPlayer()
        {
            return new MatchmakingPlayer
            {
                Entity = new EntityKey
                {
                    Id = playFabLoginSystemSettings.PlayFabAuthenticationContext.EntityId,
                    Type = playFabLoginSystemSettings.PlayFabAuthenticationContext.EntityType
                }
            };
        }

        private void OnMatchmakingTicketStatusChanged(MatchmakingTicket ticket)
        {
            Debug.Log($"[PlayFabMatchmakingSystem] Ticket status: {ticket.Status}");
        }

        private void OnError(PlayFabError error)
        {
            Debug.LogError($"[PlayFabMatchmakingSystem] {error.GenerateErrorReport()}");
        }
    }
}
