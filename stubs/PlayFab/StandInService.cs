// Stand-in for the PlayFab back end itself (not an SDK type): the accounts of every title, kept in
// EngineLoop.DataFolder/PlayFabStandIn.json, the sessions and entity tokens issued in this process,
// and the helper that answers a call on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using PlayFab.SharedModels;
using UnityEngine;

namespace PlayFab
{
    internal sealed class StandInAccount
    {
        public string TitleId { get; set; }
        public string PlayFabId { get; set; }
        public string TitlePlayerAccountId { get; set; }
        public string CustomId { get; set; }
        public string SteamId { get; set; }
        public string SteamName { get; set; }
        public string Username { get; set; }
        public string Email { get; set; }
        public string DisplayName { get; set; }
        public Dictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
        public List<string> Friends { get; set; } = new List<string>();
    }

    internal sealed class StandInFailure : Exception
    {
        public readonly PlayFabErrorCode Code;
        public StandInFailure(PlayFabErrorCode code, string message) : base(message) { Code = code; }
    }

    internal static class StandInService
    {
        public const string TitlePlayerAccount = "title_player_account";
        private const string FileName = "PlayFabStandIn.json";

        private static List<StandInAccount> accounts;
        private static string loadedFrom;
        private static readonly Dictionary<string, StandInAccount> sessions = new Dictionary<string, StandInAccount>();
        private static readonly Dictionary<string, StandInAccount> entityTokens = new Dictionary<string, StandInAccount>();

        /// <summary>The last login made without a request context.</summary>
        public static PlayFabAuthenticationContext DefaultContext;

        public static void Reset()
        {
            sessions.Clear();
            entityTokens.Clear();
            DefaultContext = null;
            Load();
        }

        public static List<StandInAccount> Accounts
        {
            get
            {
                if (accounts == null || loadedFrom != EngineLoop.DataFolder) Load();
                return accounts;
            }
        }

        private static string FilePath => string.IsNullOrEmpty(EngineLoop.DataFolder) ? null : Path.Combine(EngineLoop.DataFolder, FileName);

        private static void Load()
        {
            loadedFrom = EngineLoop.DataFolder;
            string path = FilePath;
            accounts = path != null && File.Exists(path)
                ? JsonSerializer.Deserialize<List<StandInAccount>>(File.ReadAllText(path)) ?? new List<StandInAccount>()
                : new List<StandInAccount>();
        }

        public static void Save()
        {
            string path = FilePath;
            if (path == null) return;
            Directory.CreateDirectory(EngineLoop.DataFolder);
            File.WriteAllText(path, JsonSerializer.Serialize(Accounts, new JsonSerializerOptions { WriteIndented = true }));
        }

        public static string NewId() => Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();

        public static StandInFailure Fail(PlayFabErrorCode code, string message) => new StandInFailure(code, message);

        public static IEnumerable<StandInAccount> InTitle(string titleId) => Accounts.Where(a => a.TitleId == titleId);

        public static StandInAccount Find(string titleId, string playFabId) =>
            InTitle(titleId).FirstOrDefault(a => string.Equals(a.PlayFabId, playFabId, StringComparison.OrdinalIgnoreCase));

        /// <summary>The account a request acts as: its own context, else the default login.</summary>
        public static StandInAccount Caller(PlayFabRequestCommon request)
        {
            PlayFabAuthenticationContext context = request.AuthenticationContext ?? DefaultContext;
            if (context == null)
                throw Fail(PlayFabErrorCode.NotAuthenticated, "not logged in: call a Login method first");
            // Any call here accepts either a session ticket or an entity token from this process,
            // whereas the real service takes the session ticket for its Client API calls and the
            // entity token for its entity API calls.
            if (context.ClientSessionTicket != null && sessions.TryGetValue(context.ClientSessionTicket, out StandInAccount bySession))
                return bySession;
            if (ByEntityToken(context) is StandInAccount byToken)
                return byToken;
            throw Fail(PlayFabErrorCode.NotAuthenticated, "the authentication context holds no session ticket or entity token this service issued");
        }

        public static StandInAccount ByEntityToken(PlayFabAuthenticationContext context) =>
            context?.EntityToken != null && entityTokens.TryGetValue(context.EntityToken, out StandInAccount account) ? account : null;

        public static string NewSession(StandInAccount account)
        {
            string ticket = account.PlayFabId + "-" + Guid.NewGuid().ToString("N");
            sessions[ticket] = account;
            return ticket;
        }

        public static string NewEntityToken(StandInAccount account)
        {
            string token = Convert.ToBase64String(Guid.NewGuid().ToByteArray().Concat(Guid.NewGuid().ToByteArray()).ToArray());
            // Tokens stay valid here until Reset clears them, unlike real entity tokens, which
            // carry an expiration time.
            entityTokens[token] = account;
            return token;
        }

        /// <summary>Runs work on the next frame; its result goes to ok, a StandInFailure to fail.</summary>
        public static void Call<TRequest, TResult>(string api, TRequest request, Action<TResult> ok, Action<PlayFabError> fail, Func<TRequest, TResult> work)
            where TRequest : PlayFabRequestCommon
        {
            // Every call answers on the next posted frame whatever its work, where the real
            // service answers after a network round trip of varying length.
            EngineLoop.Post(() =>
            {
                TResult result;
                try
                {
                    if (request == null) throw Fail(PlayFabErrorCode.InvalidParams, "the request is null");
                    result = work(request);
                }
                catch (StandInFailure failure)
                {
                    var error = new PlayFabError { ApiEndpoint = api, Error = failure.Code, ErrorMessage = failure.Message };
                    if (fail != null) fail(error);
                    else Debug.LogError(error.GenerateErrorReport());
                    return;
                }
                ok?.Invoke(result);
            });
        }
    }
}
