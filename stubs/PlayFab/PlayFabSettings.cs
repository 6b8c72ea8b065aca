// Stand-in for the PlayFab SDK's shared pieces: PlayFabSettings (title id plus this stand-in's own
// settings and its Reset), PlayFabAuthenticationContext, PlayFabError and the request base class.
using PlayFab.Multiplayer;
using PlayFab.Party;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        /// <summary>The title every login goes to when its request names none.</summary>
        public static string TitleId;

        /// <summary>Stand-in setting: the address RequestMultiplayerServer and the agent report.</summary>
        public static string StandInServerAddress = "127.0.0.1";
        /// <summary>Stand-in setting: the build's game port (allocations and the agent's listening port).</summary>
        public static int StandInServerPort = 7777;
        /// <summary>Stand-in setting: the name of that port.</summary>
        public static string StandInServerPortName = "game_port";

        /// <summary>
        /// Stand-in: forgets logins, lobbies, invites, party networks, servers, tickets, the agent and
        /// every event subscriber; settings back to defaults (TitleId null); accounts are read again
        /// from EngineLoop.DataFolder.
        /// </summary>
        public static void Reset()
        {
            TitleId = null;
            StandInServerAddress = "127.0.0.1";
            StandInServerPort = 7777;
            StandInServerPortName = "game_port";
            StandInService.Reset();
            PlayFabMultiplayer.Reset();
            PlayFabMultiplayerManager.Reset();
            PlayFabMultiplayerAPI.Reset();
            PlayFabMultiplayerAgentAPI.Reset();
        }
    }

    /// <summary>Who a call acts as. Filled by a login; a request may carry its own.</summary>
    public class PlayFabAuthenticationContext
    {
        public string PlayFabId;
        public string ClientSessionTicket;
        public string EntityId;
        public string EntityType;
        public string EntityToken;
    }

    public enum PlayFabErrorCode
    {
        InvalidParams,
        InvalidTitleId,
        NotAuthenticated,
        AccountNotFound,
        InvalidSteamTicket,
        UsersAlreadyFriends,
        MatchmakingTicketNotFound
    }

    public class PlayFabError
    {
        /// <summary>The call that failed, e.g. "/Client/LoginWithCustomID".</summary>
        public string ApiEndpoint;
        public PlayFabErrorCode Error;
        public string ErrorMessage;

        public string GenerateErrorReport() => $"{ApiEndpoint} failed: {Error}: {ErrorMessage}";

        public override string ToString() => GenerateErrorReport();
    }
}

namespace PlayFab.SharedModels
{
    /// <summary>Every request may name the login it acts as; null means the last default login.</summary>
    public class PlayFabRequestCommon
    {
        public PlayFabAuthenticationContext AuthenticationContext;
    }
}
