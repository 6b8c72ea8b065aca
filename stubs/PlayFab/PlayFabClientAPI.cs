// Stand-in for PlayFab's Client API (PlayFabClientAPI): custom-ID and Steam login, user data,
// account info and friends, on the accounts the stand-in service keeps in the data folder. Every
// call answers on a later frame; failures arrive as PlayFabError.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;
using PlayFab.SharedModels;
using Steamworks;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        /// <summary>True once a login without a request context succeeded.</summary>
        public static bool IsClientLoggedIn()
        {
            PlayFabAuthenticationContext context = StandInService.DefaultContext;
            return context != null && StandInService.ByEntityToken(context) != null;
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            StandInService.Call("/Client/LoginWithCustomID", request, resultCallback, errorCallback, r =>
            {
                if (string.IsNullOrEmpty(r.CustomId))
                    throw StandInService.Fail(PlayFabErrorCode.InvalidParams, "CustomId is required");
                return Login(r, r.TitleId, a => a.CustomId == r.CustomId, r.CreateAccount == true,
                    a => a.CustomId = r.CustomId,
                    $"User not found: no account has the custom ID '{r.CustomId}' and CreateAccount was false");
            });
        }

        /// <summary>SteamTicket: the ticket bytes from SteamUser.GetAuthSessionTicket as hex.</summary>
        public static void LoginWithSteam(LoginWithSteamRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            StandInService.Call("/Client/LoginWithSteam", request, resultCallback, errorCallback, r =>
            {
                byte[] ticket;
                try { ticket = Convert.FromHexString((r.SteamTicket ?? "").Replace("-", "").Replace(" ", "")); }
                catch (FormatException) { ticket = null; }
                if (ticket == null || ticket.Length == 0)
                    throw StandInService.Fail(PlayFabErrorCode.InvalidSteamTicket, "SteamTicket is empty or not hex");
                if (!SteamUser.StandInCheckTicket(ticket, out CSteamID steamId, out string steamName))
                    throw StandInService.Fail(PlayFabErrorCode.InvalidSteamTicket, "Steam does not know this ticket (never issued or cancelled)");
                string id = steamId.ToString();
                return Login(r, r.TitleId, a => a.SteamId == id, r.CreateAccount == true,
                    a => { a.SteamId = id; a.SteamName = steamName; },
                    $"User not found: no account is linked to Steam user {steamName} ({id}) and CreateAccount was false");
            });
        }

        private static LoginResult Login(PlayFabRequestCommon request, string titleId, Func<StandInAccount, bool> match, bool create, Action<StandInAccount> fill, string notFound)
        {
            string title = string.IsNullOrEmpty(titleId) ? PlayFabSettings.TitleId : titleId;
            if (string.IsNullOrEmpty(title))
                throw StandInService.Fail(PlayFabErrorCode.InvalidTitleId, "no TitleId: set PlayFabSettings.TitleId or the request's TitleId");
            StandInAccount account = StandInService.InTitle(title).FirstOrDefault(match);
            bool created = account == null;
            if (created)
            {
                if (!create) throw StandInService.Fail(PlayFabErrorCode.AccountNotFound, notFound);
                account = new StandInAccount { TitleId = title, PlayFabId = StandInService.NewId(), TitlePlayerAccountId = StandInService.NewId() };
                StandInService.Accounts.Add(account);
            }
            fill(account);
            StandInService.Save();

            PlayFabAuthenticationContext context = request.AuthenticationContext ?? new PlayFabAuthenticationContext();
            context.PlayFabId = account.PlayFabId;
            context.ClientSessionTicket = StandInService.NewSession(account);
            context.EntityId = account.TitlePlayerAccountId;
            context.EntityType = StandInService.TitlePlayerAccount;
            context.EntityToken = StandInService.NewEntityToken(account);
            if (request.AuthenticationContext == null) StandInService.DefaultContext = context;

            return new LoginResult
            {
                PlayFabId = account.PlayFabId,
                NewlyCreated = created,
                SessionTicket = context.ClientSessionTicket,
                EntityToken = new EntityTokenResponse
                {
                    Entity = new EntityKey { Id = context.EntityId, Type = context.EntityType },
                    EntityToken = context.EntityToken
                },
                AuthenticationContext = context
            };
        }

        /// <summary>Null values remove their key.</summary>
        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            StandInService.Call("/Client/UpdateUserData", request, resultCallback, errorCallback, r =>
            {
                StandInAccount account = StandInService.Caller(r);
                if (r.Data == null || r.Data.Count == 0)
                    throw StandInService.Fail(PlayFabErrorCode.InvalidParams, "Data holds no keys to update");
                foreach (KeyValuePair<string, string> pair in r.Data)
                {
                    if (pair.Value == null) account.Data.Remove(pair.Key);
                    else account.Data[pair.Key] = pair.Value;
                }
                StandInService.Save();
                return new UpdateUserDataResult();
            });
        }

        /// <summary>The data of PlayFabId, or of the caller when it is empty.</summary>
        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            StandInService.Call("/Client/GetUserData", request, resultCallback, errorCallback, r =>
            {
                StandInAccount account = Target(StandInService.Caller(r), r.PlayFabId);
                return new GetUserDataResult
                {
                    PlayFabId = account.PlayFabId,
                    Data = account.Data.ToDictionary(p => p.Key, p => new UserDataRecord { Value = p.Value })
                };
            });
        }

        public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            StandInService.Call("/Client/GetAccountInfo", request, resultCallback, errorCallback, r =>
            {
                StandInAccount account = Target(StandInService.Caller(r), r.PlayFabId);
                return new GetAccountInfoResult
                {
                    AccountInfo = new UserAccountInfo
                    {
                        PlayFabId = account.PlayFabId,
                        Username = account.Username,
                        TitleInfo = new UserTitleInfo
                        {
                            DisplayName = account.DisplayName,
                            TitlePlayerAccount = new EntityKey { Id = account.TitlePlayerAccountId, Type = StandInService.TitlePlayerAccount }
                        },
                        SteamInfo = SteamInfo(account)
                    }
                };
            });
        }

        public static void GetFriendsList(GetFriendsListRequest request, Action<GetFriendsListResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            StandInService.Call("/Client/GetFriendsList", request, resultCallback, errorCallback, r =>
            {
                StandInAccount account = StandInService.Caller(r);
                return new GetFriendsListResult
                {
                    Friends = account.Friends
                        .Select(id => StandInService.Find(account.TitleId, id))
                        .Where(friend => friend != null)
                        .Select(friend => new FriendInfo
                        {
                            FriendPlayFabId = friend.PlayFabId,
                            Username = friend.Username,
                            TitleDisplayName = friend.DisplayName,
                            SteamInfo = SteamInfo(friend)
                        }).ToList()
                };
            });
        }

        /// <summary>Exactly one of FriendPlayFabId, FriendUsername, FriendEmail, FriendTitleDisplayName.</summary>
        public static void AddFriend(AddFriendRequest request, Action<AddFriendResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            StandInService.Call("/Client/AddFriend", request, resultCallback, errorCallback, r =>
            {
                StandInAccount account = StandInService.Caller(r);
                var given = new List<(string field, string value, Func<StandInAccount, string> read)>
                {
                    ("FriendPlayFabId", r.FriendPlayFabId, a => a.PlayFabId),
                    ("FriendUsername", r.FriendUsername, a => a.Username),
                    ("FriendEmail", r.FriendEmail, a => a.Email),
                    ("FriendTitleDisplayName", r.FriendTitleDisplayName, a => a.DisplayName)
                }.Where(g => !string.IsNullOrEmpty(g.value)).ToList();
                if (given.Count != 1)
                    throw StandInService.Fail(PlayFabErrorCode.InvalidParams, "give exactly one of FriendPlayFabId, FriendUsername, FriendEmail, FriendTitleDisplayName");
                var (field, value, read) = given[0];
                StandInAccount friend = StandInService.InTitle(account.TitleId)
                    .FirstOrDefault(a => string.Equals(read(a), value, StringComparison.OrdinalIgnoreCase));
                if (friend == null)
                    throw StandInService.Fail(PlayFabErrorCode.AccountNotFound, $"no player has {field} '{value}'");
                if (friend == account)
                    throw StandInService.Fail(PlayFabErrorCode.InvalidParams, "a player cannot add themselves as a friend");
                if (account.Friends.Contains(friend.PlayFabId))
                    throw StandInService.Fail(PlayFabErrorCode.UsersAlreadyFriends, $"{friend.PlayFabId} is already a friend");
                account.Friends.Add(friend.PlayFabId);
                StandInService.Save();
                return new AddFriendResult { Created = true };
            });
        }

        public static void RemoveFriend(RemoveFriendRequest request, Action<RemoveFriendResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            StandInService.Call("/Client/RemoveFriend", request, resultCallback, errorCallback, r =>
            {
                StandInAccount account = StandInService.Caller(r);
                string id = account.Friends.FirstOrDefault(f => string.Equals(f, r.FriendPlayFabId, StringComparison.OrdinalIgnoreCase));
                if (id == null)
                    throw StandInService.Fail(PlayFabErrorCode.AccountNotFound, $"'{r.FriendPlayFabId}' is not in the friends list");
                account.Friends.Remove(id);
                StandInService.Save();
                return new RemoveFriendResult();
            });
        }

        /// <summary>Stand-in test hook: names AddFriend can find an account by (null: unchanged).</summary>
        public static void StandInSetAccountNames(string playFabId, string username, string email, string titleDisplayName)
        {
            StandInAccount account = StandInService.Accounts.FirstOrDefault(a => a.PlayFabId == playFabId)
                ?? throw new ArgumentException($"no account {playFabId}");
            account.Username = username ?? account.Username;
            account.Email = email ?? account.Email;
            account.DisplayName = titleDisplayName ?? account.DisplayName;
            StandInService.Save();
        }

        private static StandInAccount Target(StandInAccount caller, string playFabId)
        {
            if (string.IsNullOrEmpty(playFabId)) return caller;
            return StandInService.Find(caller.TitleId, playFabId)
                ?? throw StandInService.Fail(PlayFabErrorCode.AccountNotFound, $"no player has PlayFabId '{playFabId}'");
        }

        private static UserSteamInfo SteamInfo(StandInAccount account) =>
            account.SteamId == null ? null : new UserSteamInfo { SteamId = account.SteamId, SteamName = account.SteamName };
    }
}

namespace PlayFab.ClientModels
{
    public class EntityKey { public string Id; public string Type; }

    public class LoginWithCustomIDRequest : PlayFabRequestCommon
    {
        public string TitleId;
        public string CustomId;
        public bool? CreateAccount;
    }

    public class LoginWithSteamRequest : PlayFabRequestCommon
    {
        public string TitleId;
        public string SteamTicket;
        public bool? CreateAccount;
    }

    /// <summary>
    /// There is no TokenExpiration here, unlike PlayFab's EntityTokenResponse.
    /// </summary>
    public class EntityTokenResponse { public EntityKey Entity; public string EntityToken; }

    /// <summary>
    /// Only these fields are filled. PlayFab's LoginResult also carries members such as
    /// LastLoginTime and InfoResultPayload, which callers here never get.
    /// </summary>
    public class LoginResult
    {
        public string PlayFabId;
        public bool NewlyCreated;
        public string SessionTicket;
        public EntityTokenResponse EntityToken;
        public PlayFabAuthenticationContext AuthenticationContext;
    }

    /// <summary>
    /// There is no KeysToRemove or Permission, unlike PlayFab's request. Here a key is removed only
    /// by giving it a null value in Data.
    /// </summary>
    public class UpdateUserDataRequest : PlayFabRequestCommon { public Dictionary<string, string> Data; }
    /// <summary>
    /// This is empty, whereas PlayFab's result also reports a DataVersion.
    /// </summary>
    public class UpdateUserDataResult { }

    /// <summary>
    /// There is no Keys filter, so every key of the account comes back. PlayFab's request can name
    /// the keys to return.
    /// </summary>
    public class GetUserDataRequest : PlayFabRequestCommon { public string PlayFabId; }
    /// <summary>
    /// Only Value is kept, whereas PlayFab's UserDataRecord also has LastUpdated and Permission.
    /// </summary>
    public class UserDataRecord { public string Value; }
    public class GetUserDataResult { public string PlayFabId; public Dictionary<string, UserDataRecord> Data; }

    /// <summary>
    /// Only PlayFabId selects another player here. PlayFab's request can also find one by Email,
    /// Username or TitleDisplayName.
    /// </summary>
    public class GetAccountInfoRequest : PlayFabRequestCommon { public string PlayFabId; }
    public class UserSteamInfo { public string SteamId; public string SteamName; }
    public class UserTitleInfo { public string DisplayName; public EntityKey TitlePlayerAccount; }
    public class UserAccountInfo { public string PlayFabId; public string Username; public UserTitleInfo TitleInfo; public UserSteamInfo SteamInfo; }
    public class GetAccountInfoResult { public UserAccountInfo AccountInfo; }

    public class FriendInfo { public string FriendPlayFabId; public string Username; public string TitleDisplayName; public UserSteamInfo SteamInfo; }
    public class GetFriendsListRequest : PlayFabRequestCommon { }
    public class GetFriendsListResult { public List<FriendInfo> Friends; }

    public class AddFriendRequest : PlayFabRequestCommon
    {
        public string FriendPlayFabId;
        public string FriendUsername;
        public string FriendEmail;
        public string FriendTitleDisplayName;
    }
    public class AddFriendResult { public bool Created; }

    public class RemoveFriendRequest : PlayFabRequestCommon { public string FriendPlayFabId; }
    public class RemoveFriendResult { }
}
