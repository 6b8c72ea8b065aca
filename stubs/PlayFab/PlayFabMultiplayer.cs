// Stand-in for PlayFab Multiplayer's lobby API (PlayFab.Multiplayer): lobbies, invites and their
// events, in memory for every entity of this process, answering on a later frame; also carries the
// matchmaking-ticket status event that PlayFabMultiplayerAPI raises.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PlayFab.Multiplayer
{
    /// <summary>
    /// Keeps lobbies, invite listeners and entity tokens in static in-memory state shared by every
    /// entity of this process, so lobbies never reach other processes as they would through the
    /// hosted lobby service. Most operations copy any dictionaries they are given and then do their
    /// work in a callback posted to EngineLoop, so results and events arrive later. Inside that
    /// callback, Check gates each action on Initialize, a non-null entity and a prior
    /// SetEntityToken, and CheckMember adds that the lobby still exists and the entity is in it.
    /// Fail records lastError and raises OnError, or logs when nobody listens. Merge applies
    /// property changes and returns the changed keys that OnLobbyUpdated reports.
    /// </summary>
    public class PFEntityKey
    {
        public PFEntityKey(string id, string type) { Id = id; Type = type; }

        public PFEntityKey(PlayFabAuthenticationContext context)
            : this(context?.EntityId, context?.EntityType)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
        }

        public string Id { get; }
        public string Type { get; }

        public static implicit operator PFEntityKey(PlayFabAuthenticationContext context) =>
            context == null ? null : new PFEntityKey(context);

        public override bool Equals(object obj) => obj is PFEntityKey other && other.Id == Id && other.Type == Type;
        public override int GetHashCode() => (Id ?? "").GetHashCode();
    }

    public enum LobbyAccessPolicy { Public, Private }
    public enum LobbyMembershipLock { Unlocked, Locked }
    public enum LobbyMemberRemovedReason { MemberLeft }
    public enum LobbyInviteListenerStatus { NotListening, Listening }
    public enum MatchmakingTicketStatus { WaitingForMatch, Matched, Canceled }

    public enum PlayFabMultiplayerErrorCode
    {
        NotInitialized = 1, EntityTokenNotSet, InvalidArgument, LobbyNotFound, LobbyFull, LobbyLocked,
        NotLobbyMember, NotLobbyOwner, AlreadyLobbyMember
    }

    /// <summary>A completion event's result: Success, else the PlayFabMultiplayerErrorCode that OnError told.</summary>
    public static class LobbyError { public const int Success = 0; }

    public class PlayFabMultiplayerErrorArgs
    {
        public PlayFabMultiplayerErrorCode Code;
        public string Message;
        public override string ToString() => $"{Code}: {Message}";
    }

    /// <summary>Search property keys must be string_keyN or number_keyN.</summary>
    public class LobbyCreateConfiguration
    {
        public uint MaxMemberCount;
        public LobbyAccessPolicy AccessPolicy;
        public IDictionary<string, string> SearchProperties;
        public IDictionary<string, string> LobbyProperties;
    }

    public class LobbyJoinConfiguration { public IDictionary<string, string> MemberProperties; }

    /// <summary>Null fields stay as they are; a null property value removes its key.</summary>
    public class LobbyDataUpdate
    {
        public uint? MaxMemberCount;
        public LobbyAccessPolicy? AccessPolicy;
        public LobbyMembershipLock? MembershipLock;
        public IDictionary<string, string> SearchProperties;
        public IDictionary<string, string> LobbyProperties;
    }

    public class LobbyMemberUpdateSummary
    {
        public PFEntityKey Member;
        public IList<string> UpdatedMemberPropertyKeys;
    }

    /// <summary>No filter: FindLobbies lists every public lobby.</summary>
    public class LobbySearchConfiguration { }

    public class LobbySearchResult
    {
        public string LobbyId;
        public string ConnectionString;
        public IDictionary<string, string> SearchProperties;
        public uint CurrentMemberCount;
        public uint MaxMemberCount;
    }

    public class MatchmakingTicket
    {
        public string TicketId;
        public string QueueName;
        public MatchmakingTicketStatus Status;
        public string MatchId;
    }

    /// <summary>Every member in this process holds the same object; reads give copies.</summary>
    public class Lobby
    {
        internal readonly List<PFEntityKey> members = new List<PFEntityKey>();
        internal readonly Dictionary<string, Dictionary<string, string>> memberProperties = new Dictionary<string, Dictionary<string, string>>();
        internal readonly Dictionary<string, string> searchProperties = new Dictionary<string, string>();
        internal readonly Dictionary<string, string> lobbyProperties = new Dictionary<string, string>();
        internal PFEntityKey owner;

        internal Lobby(string id, string connectionString) { Id = id; ConnectionString = connectionString; }

        public string Id { get; }
        public string ConnectionString { get; }
        public uint MaxMemberCount { get; internal set; }
        public LobbyAccessPolicy AccessPolicy { get; internal set; }
        public LobbyMembershipLock MembershipLock { get; internal set; }

        public IList<PFEntityKey> GetMembers() => new List<PFEntityKey>(members);

        public IDictionary<string, string> GetMemberProperties(PFEntityKey member) =>
            member != null && memberProperties.TryGetValue(member.Id, out Dictionary<string, string> p)
                ? new Dictionary<string, string>(p) : new Dictionary<string, string>();

        public bool TryGetOwner(out PFEntityKey ownerKey) { ownerKey = owner; return owner != null; }

        public IDictionary<string, string> GetSearchProperties() => new Dictionary<string, string>(searchProperties);

        public IDictionary<string, string> GetLobbyProperties() => new Dictionary<string, string>(lobbyProperties);

        /// <summary>Lobby-wide changes: owner only.</summary>
        public void PostUpdate(PFEntityKey entity, LobbyDataUpdate update) => PlayFabMultiplayer.PostLobbyUpdate(this, entity, update);

        /// <summary>The entity's own member properties.</summary>
        public void PostUpdate(PFEntityKey entity, IDictionary<string, string> memberProperties) =>
            PlayFabMultiplayer.PostMemberUpdate(this, entity, memberProperties);

        public void Leave(PFEntityKey entity) => PlayFabMultiplayer.Leave(this, entity);

        public void SendInvite(PFEntityKey sender, PFEntityKey invitee) => PlayFabMultiplayer.SendInvite(this, sender, invitee);

        internal bool IsMember(PFEntityKey entity) => entity != null && members.Any(m => m.Id == entity.Id);
    }

    /// <summary>Acting entities need SetEntityToken first. Every handler sees every event of this process.</summary>
    public static class PlayFabMultiplayer
    {
        public static event Action<PlayFabMultiplayerErrorArgs> OnError;
        public static event Action<Lobby, int> OnLobbyCreateAndJoinCompleted;
        public static event Action<Lobby, PFEntityKey, int> OnLobbyJoinCompleted;
        public static event Action<Lobby, PFEntityKey> OnLobbyLeaveCompleted;
        public static event Action<Lobby, PFEntityKey> OnLobbyMemberAdded;
        public static event Action<Lobby, PFEntityKey, LobbyMemberRemovedReason> OnLobbyMemberRemoved;
        /// <summary>(lobby, ownerUpdated, maxMembersUpdated, accessPolicyUpdated, membershipLockUpdated,
        /// updatedSearchPropertyKeys, updatedLobbyPropertyKeys, memberUpdates)</summary>
        public static event Action<Lobby, bool, bool, bool, bool, IList<string>, IList<string>, IList<LobbyMemberUpdateSummary>> OnLobbyUpdated;
        public static event Action<Lobby, PFEntityKey, PFEntityKey, int> OnLobbySendInviteCompleted;
        public static event Action<IList<LobbySearchResult>, PFEntityKey, int> OnLobbyFindLobbiesCompleted;
        /// <summary>(listeningEntity, invitingEntity, connectionString)</summary>
        public static event Action<PFEntityKey, PFEntityKey, string> OnLobbyInviteReceived;
        public static event Action<PFEntityKey, LobbyInviteListenerStatus> OnLobbyInviteListenerStatusChanged;
        public static event Action<MatchmakingTicket> OnMatchmakingTicketStatusChanged;

        private static bool initialized;
        private static PlayFabMultiplayerErrorCode lastError;
        private static readonly HashSet<string> entitiesWithToken = new HashSet<string>();
        private static readonly HashSet<string> listening = new HashSet<string>();
        /// <summary>
        /// Lobbies live only in this static list, so a lobby created here is seen only by entities
        /// of this process; the real API keeps lobbies on the service, where players on other
        /// devices can find and join them.
        /// </summary>
        private static readonly List<Lobby> lobbies = new List<Lobby>();
        private static readonly IList<string> NoKeys = new List<string>().AsReadOnly();
        private static readonly IList<LobbyMemberUpdateSummary> NoMembers = new List<LobbyMemberUpdateSummary>().AsReadOnly();

        internal static void Reset()
        {
            OnError = null; OnLobbyCreateAndJoinCompleted = null; OnLobbyJoinCompleted = null; OnLobbyLeaveCompleted = null;
            OnLobbyMemberAdded = null; OnLobbyMemberRemoved = null; OnLobbyUpdated = null; OnLobbySendInviteCompleted = null;
            OnLobbyFindLobbiesCompleted = null; OnLobbyInviteReceived = null; OnLobbyInviteListenerStatusChanged = null;
            OnMatchmakingTicketStatusChanged = null;
            initialized = false;
            entitiesWithToken.Clear();
            listening.Clear();
            lobbies.Clear();
        }

        public static void Initialize() => initialized = true;

        /// <summary>Lets the context's entity act; an unknown token raises OnError.</summary>
        public static void SetEntityToken(PlayFabAuthenticationContext context)
        {
            StandInAccount account = StandInService.ByEntityToken(context);
            if (account == null || account.TitlePlayerAccountId != context.EntityId)
            {
                EngineLoop.Post(() => Fail("SetEntityToken", PlayFabMultiplayerErrorCode.InvalidArgument, "the context holds no entity token issued for its entity"));
                return;
            }
            entitiesWithToken.Add(context.EntityId);
        }

        public static LobbyInviteListenerStatus GetLobbyInviteListenerStatus(PFEntityKey entity) =>
            entity != null && listening.Contains(entity.Id) ? LobbyInviteListenerStatus.Listening : LobbyInviteListenerStatus.NotListening;

        public static void StartListeningForLobbyInvites(PFEntityKey entity) => SetListening("StartListeningForLobbyInvites", entity, true);

        public static void StopListeningForLobbyInvites(PFEntityKey entity) => SetListening("StopListeningForLobbyInvites", entity, false);

        private static void SetListening(string call, PFEntityKey entity, bool listen) => EngineLoop.Post(() =>
        {
            if (!Check(call, entity)) return;
            if (listen ? listening.Add(entity.Id) : listening.Remove(entity.Id))
                OnLobbyInviteListenerStatusChanged?.Invoke(entity, listen ? LobbyInviteListenerStatus.Listening : LobbyInviteListenerStatus.NotListening);
        });

        /// <summary>The creator is owner and member: OnLobbyMemberAdded, then OnLobbyCreateAndJoinCompleted;
        /// a failure: OnError, then OnLobbyCreateAndJoinCompleted with no lobby and its code.</summary>
        public static void CreateAndJoinLobby(PFEntityKey creator, LobbyCreateConfiguration createConfiguration, LobbyJoinConfiguration joinConfiguration)
        {
            var search = Copy(createConfiguration?.SearchProperties);
            var properties = Copy(createConfiguration?.LobbyProperties);
            var memberProperties = Copy(joinConfiguration?.MemberProperties);
            EngineLoop.Post(() =>
            {
                const string call = "CreateAndJoinLobby";
                bool valid = Check(call, creator)
                    && (createConfiguration != null || Fail(call, PlayFabMultiplayerErrorCode.InvalidArgument, "no LobbyCreateConfiguration"))
                    && (createConfiguration.MaxMemberCount >= 1 || Fail(call, PlayFabMultiplayerErrorCode.InvalidArgument, "MaxMemberCount must be at least 1"))
                    && CheckSearchKeys(call, search);
                if (!valid) { OnLobbyCreateAndJoinCompleted?.Invoke(null, (int)lastError); return; }
                var lobby = new Lobby(Guid.NewGuid().ToString(), Guid.NewGuid().ToString("N"))
                {
                    MaxMemberCount = createConfiguration.MaxMemberCount,
                    AccessPolicy = createConfiguration.AccessPolicy,
                    owner = creator
                };
                Merge(lobby.searchProperties, search);
                Merge(lobby.lobbyProperties, properties);
                lobby.members.Add(creator);
                lobby.memberProperties[creator.Id] = new Dictionary<string, string>();
                Merge(lobby.memberProperties[creator.Id], memberProperties);
                lobbies.Add(lobby);
                OnLobbyMemberAdded?.Invoke(lobby, creator);
                OnLobbyCreateAndJoinCompleted?.Invoke(lobby, 0);
            });
        }

        /// <summary>OnLobbyJoinCompleted; others: OnLobbyMemberAdded, then OnLobbyUpdated naming the newcomer.
        /// A failure: OnError, then OnLobbyJoinCompleted with its code.</summary>
        public static void JoinLobby(PFEntityKey entity, string connectionString, IDictionary<string, string> memberProperties)
        {
            var properties = Copy(memberProperties);
            EngineLoop.Post(() =>
            {
                const string call = "JoinLobby";
                Lobby lobby = lobbies.FirstOrDefault(l => l.ConnectionString == connectionString);
                bool valid = Check(call, entity)
                    && (lobby != null || Fail(call, PlayFabMultiplayerErrorCode.LobbyNotFound, $"no lobby has the connection string '{connectionString}'"))
                    && (!lobby.IsMember(entity) || Fail(call, PlayFabMultiplayerErrorCode.AlreadyLobbyMember, $"{entity.Id} is already in lobby {lobby.Id}"))
                    && (lobby.MembershipLock != LobbyMembershipLock.Locked || Fail(call, PlayFabMultiplayerErrorCode.LobbyLocked, $"lobby {lobby.Id} is locked"))
                    && (lobby.members.Count < lobby.MaxMemberCount || Fail(call, PlayFabMultiplayerErrorCode.LobbyFull, $"lobby {lobby.Id} is full ({lobby.MaxMemberCount} members)"));
                if (!valid) { OnLobbyJoinCompleted?.Invoke(lobby, entity, (int)lastError); return; }
                lobby.members.Add(entity);
                lobby.memberProperties[entity.Id] = new Dictionary<string, string>();
                Merge(lobby.memberProperties[entity.Id], properties);
                OnLobbyJoinCompleted?.Invoke(lobby, entity, 0);
                OnLobbyMemberAdded?.Invoke(lobby, entity);
                OnLobbyUpdated?.Invoke(lobby, false, false, false, false, NoKeys, NoKeys, new List<LobbyMemberUpdateSummary>
                {
                    new LobbyMemberUpdateSummary { Member = entity, UpdatedMemberPropertyKeys = lobby.memberProperties[entity.Id].Keys.ToList() }
                });
            });
        }

        /// <summary>
        /// The search configuration argument is never read, so no filter or sort order applies; the
        /// real service filters the results by the configuration's Filter and orders them by its
        /// SortString.
        /// </summary>
        public static void FindLobbies(PFEntityKey entity, LobbySearchConfiguration searchConfiguration) => EngineLoop.Post(() =>
        {
            if (!Check("FindLobbies", entity)) return;
            IList<LobbySearchResult> results = lobbies.Where(l => l.AccessPolicy == LobbyAccessPolicy.Public)
                .Select(l => new LobbySearchResult
                {
                    LobbyId = l.Id,
                    ConnectionString = l.ConnectionString,
                    SearchProperties = l.GetSearchProperties(),
                    CurrentMemberCount = (uint)l.members.Count,
                    MaxMemberCount = l.MaxMemberCount
                }).ToList();
            OnLobbyFindLobbiesCompleted?.Invoke(results, entity, 0);
        });

        internal static void PostLobbyUpdate(Lobby lobby, PFEntityKey entity, LobbyDataUpdate update)
        {
            var search = Copy(update?.SearchProperties);
            var properties = Copy(update?.LobbyProperties);
            EngineLoop.Post(() =>
            {
                const string call = "PostUpdate";
                if (!CheckMember(call, lobby, entity)) return;
                if (update == null) { Fail(call, PlayFabMultiplayerErrorCode.InvalidArgument, "no LobbyDataUpdate"); return; }
                uint? max = update.MaxMemberCount;
                LobbyAccessPolicy? access = update.AccessPolicy;
                LobbyMembershipLock? membershipLock = update.MembershipLock;
                if (lobby.owner?.Id != entity.Id) { Fail(call, PlayFabMultiplayerErrorCode.NotLobbyOwner, $"only the owner of lobby {lobby.Id} may change its data"); return; }
                if (max.HasValue && (max.Value < 1 || max.Value < lobby.members.Count)) { Fail(call, PlayFabMultiplayerErrorCode.InvalidArgument, $"MaxMemberCount {max} is below the {lobby.members.Count} members"); return; }
                if (!CheckSearchKeys(call, search)) return;
                bool maxChanged = max.HasValue && max.Value != lobby.MaxMemberCount;
                bool accessChanged = access.HasValue && access.Value != lobby.AccessPolicy;
                bool lockChanged = membershipLock.HasValue && membershipLock.Value != lobby.MembershipLock;
                if (max.HasValue) lobby.MaxMemberCount = max.Value;
                if (access.HasValue) lobby.AccessPolicy = access.Value;
                if (membershipLock.HasValue) lobby.MembershipLock = membershipLock.Value;
                IList<string> searchKeys = Merge(lobby.searchProperties, search);
                IList<string> lobbyKeys = Merge(lobby.lobbyProperties, properties);
                if (maxChanged || accessChanged || lockChanged || searchKeys.Count > 0 || lobbyKeys.Count > 0)
                    OnLobbyUpdated?.Invoke(lobby, false, maxChanged, accessChanged, lockChanged, searchKeys, lobbyKeys, NoMembers);
            });
        }

        internal static void PostMemberUpdate(Lobby lobby, PFEntityKey entity, IDictionary<string, string> memberProperties)
        {
            var properties = Copy(memberProperties);
            EngineLoop.Post(() =>
            {
                if (!CheckMember("PostUpdate", lobby, entity)) return;
                IList<string> keys = Merge(lobby.memberProperties[entity.Id], properties);
                if (keys.Count > 0)
                    OnLobbyUpdated?.Invoke(lobby, false, false, false, false, NoKeys, NoKeys, new List<LobbyMemberUpdateSummary>
                    {
                        new LobbyMemberUpdateSummary { Member = lobby.members.First(m => m.Id == entity.Id), UpdatedMemberPropertyKeys = keys }
                    });
            });
        }

        /// <summary>OnLobbyLeaveCompleted; others: OnLobbyMemberRemoved, then OnLobbyUpdated if the owner left.</summary>
        internal static void Leave(Lobby lobby, PFEntityKey entity) => EngineLoop.Post(() =>
        {
            if (!CheckMember("Leave", lobby, entity)) return;
            PFEntityKey member = lobby.members.First(m => m.Id == entity.Id);
            lobby.members.Remove(member);
            lobby.memberProperties.Remove(member.Id);
            bool ownerLeft = lobby.owner?.Id == member.Id;
            if (ownerLeft) lobby.owner = lobby.members.FirstOrDefault();
            if (lobby.members.Count == 0) lobbies.Remove(lobby);
            OnLobbyLeaveCompleted?.Invoke(lobby, member);
            if (lobby.members.Count == 0) return;
            OnLobbyMemberRemoved?.Invoke(lobby, member, LobbyMemberRemovedReason.MemberLeft);
            if (ownerLeft) OnLobbyUpdated?.Invoke(lobby, true, false, false, false, NoKeys, NoKeys, NoMembers);
        });

        /// <summary>OnLobbySendInviteCompleted; an invitee that listens gets OnLobbyInviteReceived.</summary>
        internal static void SendInvite(Lobby lobby, PFEntityKey sender, PFEntityKey invitee) => EngineLoop.Post(() =>
        {
            const string call = "SendInvite";
            if (!CheckMember(call, lobby, sender)) return;
            if (invitee?.Id == null) { Fail(call, PlayFabMultiplayerErrorCode.InvalidArgument, "no invitee"); return; }
            OnLobbySendInviteCompleted?.Invoke(lobby, sender, invitee, 0);
            if (listening.Contains(invitee.Id))
                OnLobbyInviteReceived?.Invoke(invitee, sender, lobby.ConnectionString);
        });

        /// <summary>Told only where one of the ticket's members is a user of this process (its entity token set here).</summary>
        internal static void RaiseMatchmakingTicketStatusChanged(MatchmakingTicket ticket, IEnumerable<string> memberIds)
        {
            if (memberIds.Any(entitiesWithToken.Contains)) OnMatchmakingTicketStatusChanged?.Invoke(ticket);
        }

        private static bool Check(string call, PFEntityKey entity)
        {
            if (!initialized) return Fail(call, PlayFabMultiplayerErrorCode.NotInitialized, "PlayFabMultiplayer.Initialize was not called");
            if (entity?.Id == null) return Fail(call, PlayFabMultiplayerErrorCode.InvalidArgument, "no entity given");
            if (!entitiesWithToken.Contains(entity.Id))
                return Fail(call, PlayFabMultiplayerErrorCode.EntityTokenNotSet, $"entity {entity.Id} has no entity token: call SetEntityToken with its login first");
            return true;
        }

        private static bool CheckMember(string call, Lobby lobby, PFEntityKey entity)
        {
            if (!Check(call, entity)) return false;
            if (!lobbies.Contains(lobby)) return Fail(call, PlayFabMultiplayerErrorCode.LobbyNotFound, $"lobby {lobby.Id} no longer exists");
            if (!lobby.IsMember(entity)) return Fail(call, PlayFabMultiplayerErrorCode.NotLobbyMember, $"{entity.Id} is not a member of lobby {lobby.Id}");
            return true;
        }

        private static bool CheckSearchKeys(string call, Dictionary<string, string> search)
        {
            string bad = search?.Keys.FirstOrDefault(k => !IsSearchKey(k));
            return bad == null || Fail(call, PlayFabMultiplayerErrorCode.InvalidArgument, $"search property key '{bad}' is not string_keyN or number_keyN");
        }

        private static bool IsSearchKey(string key)
        {
            string number = key.StartsWith("string_key") ? key.Substring(10) : key.StartsWith("number_key") ? key.Substring(10) : null;
            return !string.IsNullOrEmpty(number) && number.All(char.IsDigit);
        }

        private static bool Fail(string call, PlayFabMultiplayerErrorCode code, string message)
        {
            lastError = code;
            var args = new PlayFabMultiplayerErrorArgs { Code = code, Message = $"{call}: {message}" };
            if (OnError != null) OnError(args);
            else Debug.LogError("[PlayFabMultiplayer] " + args);
            return false;
        }

        private static Dictionary<string, string> Copy(IDictionary<string, string> source) =>
            source == null ? null : new Dictionary<string, string>(source);

        /// <summary>Applies changes (null value: remove) and returns the keys whose value changed.</summary>
        private static IList<string> Merge(Dictionary<string, string> target, Dictionary<string, string> changes)
        {
            var changed = new List<string>();
            if (changes == null) return changed;
            foreach (KeyValuePair<string, string> pair in changes)
            {
                bool had = target.TryGetValue(pair.Key, out string old);
                if (pair.Value == null) { if (had) { target.Remove(pair.Key); changed.Add(pair.Key); } }
                else if (!had || old != pair.Value) { target[pair.Key] = pair.Value; changed.Add(pair.Key); }
            }
            return changed;
        }
    }
}
