// Stand-in for PlayFab's Multiplayer Server and Matchmaking API (PlayFabMultiplayerAPI): server
// allocation at the stand-in's address and port, and matchmaking tickets in memory. Every call
// answers on a later frame; failures arrive as PlayFabError.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.Multiplayer;
using PlayFab.MultiplayerModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabMultiplayerAPI
    {
        private sealed class Ticket
        {
            public string Id, Queue, MatchId, CancellationReason;
            public string Status = "WaitingForMatch";
            public List<MatchmakingPlayer> Members = new List<MatchmakingPlayer>();
            public List<EntityKey> MembersToMatchWith;
            public int GiveUpAfterSeconds;
            public float Created;
        }

        private static readonly Dictionary<string, RequestMultiplayerServerResponse> servers = new Dictionary<string, RequestMultiplayerServerResponse>();
        private static readonly List<Ticket> tickets = new List<Ticket>();

        internal static void Reset()
        {
            servers.Clear();
            tickets.Clear();
        }

        /// <summary>One server per SessionId, at PlayFabSettings.StandInServerAddress and StandInServerPort.</summary>
        public static void RequestMultiplayerServer(RequestMultiplayerServerRequest request, Action<RequestMultiplayerServerResponse> resultCallback, Action<PlayFabError> errorCallback)
        {
            StandInService.Call("/MultiplayerServer/RequestMultiplayerServer", request, resultCallback, errorCallback, r =>
            {
                StandInService.Caller(r);
                if (string.IsNullOrEmpty(r.BuildId))
                    throw StandInService.Fail(PlayFabErrorCode.InvalidParams, "BuildId is required: there is no build to allocate a server from");
                if (string.IsNullOrEmpty(r.SessionId))
                    throw StandInService.Fail(PlayFabErrorCode.InvalidParams, "SessionId is required");
                if (!servers.TryGetValue(r.SessionId, out RequestMultiplayerServerResponse server))
                {
                    servers[r.SessionId] = server = new RequestMultiplayerServerResponse
                    {
                        BuildId = r.BuildId,
                        SessionId = r.SessionId,
                        IPV4Address = PlayFabSettings.StandInServerAddress,
                        Ports = new List<Port> { new Port { Name = PlayFabSettings.StandInServerPortName, Num = PlayFabSettings.StandInServerPort } }
                    };
                }
                else if (server.BuildId != r.BuildId)
                    throw StandInService.Fail(PlayFabErrorCode.InvalidParams, $"session {r.SessionId} already runs build {server.BuildId}");
                return server;
            });
        }

        /// <summary>The creator is the first member; see TryMatch for when the ticket matches.</summary>
        public static void CreateMatchmakingTicket(CreateMatchmakingTicketRequest request, Action<CreateMatchmakingTicketResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            StandInService.Call("/Match/CreateMatchmakingTicket", request, resultCallback, errorCallback, r =>
            {
                StandInService.Caller(r);
                if (string.IsNullOrEmpty(r.QueueName))
                    throw StandInService.Fail(PlayFabErrorCode.InvalidParams, "QueueName is required");
                if (r.Creator?.Entity?.Id == null)
                    throw StandInService.Fail(PlayFabErrorCode.InvalidParams, "Creator.Entity is required");
                if (r.GiveUpAfterSeconds <= 0)
                    throw StandInService.Fail(PlayFabErrorCode.InvalidParams, "GiveUpAfterSeconds must be positive");
                var ticket = new Ticket
                {
                    Id = Guid.NewGuid().ToString(),
                    Queue = r.QueueName,
                    MembersToMatchWith = r.MembersToMatchWith?.Where(e => e?.Id != null).ToList() ?? new List<EntityKey>(),
                    GiveUpAfterSeconds = r.GiveUpAfterSeconds,
                    Created = Time.time
                };
                ticket.Members.Add(r.Creator);
                tickets.Add(ticket);
                TryMatch(ticket);
                return new CreateMatchmakingTicketResult { TicketId = ticket.Id };
            });
        }

        public static void JoinMatchmakingTicket(JoinMatchmakingTicketRequest request, Action<JoinMatchmakingTicketResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            StandInService.Call("/Match/JoinMatchmakingTicket", request, resultCallback, errorCallback, r =>
            {
                StandInService.Caller(r);
                Ticket ticket = Find(r.QueueName, r.TicketId);
                string id = r.Member?.Entity?.Id ?? throw StandInService.Fail(PlayFabErrorCode.InvalidParams, "Member.Entity is required");
                if (ticket.Status != "WaitingForMatch")
                    throw StandInService.Fail(PlayFabErrorCode.InvalidParams, $"ticket {ticket.Id} is {ticket.Status}");
                if (ticket.Members.Any(m => m.Entity.Id == id))
                    throw StandInService.Fail(PlayFabErrorCode.InvalidParams, $"{id} is already on ticket {ticket.Id}");
                if (ticket.MembersToMatchWith.Count > 0 && ticket.MembersToMatchWith.All(e => e.Id != id))
                    throw StandInService.Fail(PlayFabErrorCode.InvalidParams, $"{id} is not one of the ticket's MembersToMatchWith");
                ticket.Members.Add(r.Member);
                TryMatch(ticket);
                return new JoinMatchmakingTicketResult();
            });
        }

        public static void GetMatchmakingTicket(GetMatchmakingTicketRequest request, Action<GetMatchmakingTicketResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            StandInService.Call("/Match/GetMatchmakingTicket", request, resultCallback, errorCallback, r =>
            {
                StandInService.Caller(r);
                Ticket ticket = Find(r.QueueName, r.TicketId);
                return new GetMatchmakingTicketResult
                {
                    TicketId = ticket.Id,
                    QueueName = ticket.Queue,
                    Status = ticket.Status,
                    MatchId = ticket.MatchId,
                    CancellationReasonString = ticket.CancellationReason,
                    Members = ticket.Members.ToList()
                };
            });
        }

        private static Ticket Find(string queue, string ticketId)
        {
            Ticket ticket = tickets.FirstOrDefault(t => t.Queue == queue && t.Id == ticketId)
                ?? throw StandInService.Fail(PlayFabErrorCode.MatchmakingTicketNotFound, $"no ticket '{ticketId}' in queue '{queue}'");
            // A ticket past GiveUpAfterSeconds turns Canceled only when Find looks it up, for a
            // join or a get; the real service cancels a timed-out ticket on its own.
            if (ticket.Status == "WaitingForMatch" && Time.time - ticket.Created > ticket.GiveUpAfterSeconds)
            {
                ticket.Status = "Canceled";
                ticket.CancellationReason = "Timeout";
            }
            return ticket;
        }

        /// <summary>
        /// Matched once every MembersToMatchWith entity joined, or at two members when none are listed;
        /// PlayFabMultiplayer.OnMatchmakingTicketStatusChanged follows on the next frame for the members.
        /// </summary>
        private static void TryMatch(Ticket ticket)
        {
            bool matched = ticket.MembersToMatchWith.Count > 0
                ? ticket.MembersToMatchWith.All(e => ticket.Members.Any(m => m.Entity.Id == e.Id))
                : ticket.Members.Count >= 2;
            if (!matched) return;
            ticket.Status = "Matched";
            ticket.MatchId = Guid.NewGuid().ToString();
            var notice = new MatchmakingTicket { TicketId = ticket.Id, QueueName = ticket.Queue, Status = MatchmakingTicketStatus.Matched, MatchId = ticket.MatchId };
            List<string> memberIds = ticket.Members.Select(m => m.Entity.Id).ToList();
            EngineLoop.Post(() => PlayFabMultiplayer.RaiseMatchmakingTicketStatusChanged(notice, memberIds));
        }
    }
}

namespace PlayFab.MultiplayerModels
{
    using PlayFab.SharedModels;

    public class EntityKey { public string Id; public string Type; }

    public enum AzureRegion { NorthEurope }

    public class RequestMultiplayerServerRequest : PlayFabRequestCommon
    {
        public string BuildId;
        public string SessionId;
        /// <summary>
        /// The stub never reads this list; the real service uses the preferred regions to choose
        /// where to allocate the server.
        /// </summary>
        public List<string> PreferredRegions;
    }

    public class Port { public string Name; public int Num; }

    public class RequestMultiplayerServerResponse
    {
        public string BuildId;
        public string SessionId;
        public string IPV4Address;
        public List<Port> Ports;
    }

    /// <summary>Only named by src; lobby searches answer with LobbySearchResult.</summary>
    public class FindLobbiesResult { }

    public class MatchmakingPlayerAttributes { public object DataObject; }

    public class MatchmakingPlayer { public EntityKey Entity; public MatchmakingPlayerAttributes Attributes; }

    public class CreateMatchmakingTicketRequest : PlayFabRequestCommon
    {
        public MatchmakingPlayer Creator;
        public List<EntityKey> MembersToMatchWith;
        public string QueueName;
        public int GiveUpAfterSeconds;
    }

    public class CreateMatchmakingTicketResult { public string TicketId; }

    public class JoinMatchmakingTicketRequest : PlayFabRequestCommon
    {
        public MatchmakingPlayer Member;
        public string QueueName;
        public string TicketId;
    }

    public class JoinMatchmakingTicketResult { }

    public class GetMatchmakingTicketRequest : PlayFabRequestCommon { public string TicketId; public string QueueName; }

    /// <summary>Status: "WaitingForMatch", "Matched" or "Canceled" (CancellationReasonString "Timeout").</summary>
    public class GetMatchmakingTicketResult
    {
        public string TicketId;
        public string QueueName;
        public string Status;
        public string MatchId;
        public string CancellationReasonString;
        public List<MatchmakingPlayer> Members;
    }
}
