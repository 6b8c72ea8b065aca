// Stand-in for PlayFab Party (PlayFab.Party.PlayFabMultiplayerManager): chat networks in memory,
// joined by the logged-in entity (or, for a test, another login); every call answers on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.Multiplayer;
using UnityEngine;

namespace PlayFab.Party
{
    public enum ChatMessageType { Text }

    public class PlayFabPlayer
    {
        internal PlayFabPlayer(PFEntityKey entityKey, bool isLocal) { EntityKey = entityKey; IsLocal = isLocal; }

        public PFEntityKey EntityKey { get; }
        public bool IsLocal { get; }
    }

    /// <summary>
    /// Unlike the SDK's manager, which is a MonoBehaviour singleton on a scene object, this is a
    /// plain class that Get() creates on first use, and every network lives in static dictionaries
    /// inside this process.
    /// </summary>
    public class PlayFabMultiplayerManager
    {
        private static PlayFabMultiplayerManager main;
        private static readonly Dictionary<string, PlayFabMultiplayerManager> others = new Dictionary<string, PlayFabMultiplayerManager>();
        private static readonly Dictionary<string, List<PlayFabMultiplayerManager>> networks = new Dictionary<string, List<PlayFabMultiplayerManager>>();

        private readonly PlayFabAuthenticationContext context;
        private PFEntityKey joinedAs;

        private PlayFabMultiplayerManager(PlayFabAuthenticationContext context) { this.context = context; }

        /// <summary>(sender, networkId)</summary>
        public event Action<object, string> OnNetworkJoined;
        /// <summary>(sender, networkId)</summary>
        public event Action<object, string> OnNetworkLeft;
        public event Action<object, PlayFabPlayer> OnRemotePlayerLeft;
        /// <summary>(sender, from, message, type)</summary>
        public event Action<object, PlayFabPlayer, string, ChatMessageType> OnChatMessageReceived;

        /// <summary>The network this manager is in, or null.</summary>
        public string NetworkId { get; private set; }

        /// <summary>The manager of the default (last) login.</summary>
        public static PlayFabMultiplayerManager Get() => main ??= new PlayFabMultiplayerManager(null);

        /// <summary>Stand-in test hook: a manager acting as another login, e.g. a second player.</summary>
        public static PlayFabMultiplayerManager StandInGetFor(PlayFabAuthenticationContext context)
        {
            if (context?.EntityId == null) throw new ArgumentException("the context has no entity");
            if (!others.TryGetValue(context.EntityId, out PlayFabMultiplayerManager manager))
                others[context.EntityId] = manager = new PlayFabMultiplayerManager(context);
            return manager;
        }

        internal static void Reset()
        {
            main = null;
            others.Clear();
            networks.Clear();
        }

        private PFEntityKey Entity
        {
            get
            {
                if (joinedAs != null) return joinedAs;
                PlayFabAuthenticationContext c = context ?? StandInService.DefaultContext;
                return c?.EntityId == null ? null : new PFEntityKey(c);
            }
        }

        /// <summary>This manager's entity, or null before a login.</summary>
        public PlayFabPlayer LocalPlayer => Entity == null ? null : new PlayFabPlayer(Entity, true);

        public IList<PlayFabPlayer> RemotePlayers => NetworkId == null
            ? new List<PlayFabPlayer>()
            : networks[NetworkId].Where(m => m != this).Select(m => new PlayFabPlayer(m.joinedAs, false)).ToList();

        public void CreateAndJoinNetwork() => EngineLoop.Post(() =>
        {
            if (!CanAct("CreateAndJoinNetwork")) return;
            string id = Guid.NewGuid().ToString("N");
            networks[id] = new List<PlayFabMultiplayerManager>();
            Enter(id);
        });

        public void JoinNetwork(string networkId) => EngineLoop.Post(() =>
        {
            if (!CanAct("JoinNetwork")) return;
            if (networkId != null && networkId == NetworkId) { OnNetworkJoined?.Invoke(this, NetworkId); return; }
            if (networkId == null || !networks.ContainsKey(networkId))
            {
                Debug.LogError($"[PlayFab Party] JoinNetwork: no network '{networkId}'");
                return;
            }
            Enter(networkId);
        });

        public void LeaveNetwork() => EngineLoop.Post(() =>
        {
            if (NetworkId != null) Exit();
        });

        /// <summary>Delivers to each recipient in this manager's network.</summary>
        public void SendChatMessage(string message, IEnumerable<PlayFabPlayer> recipients)
        {
            List<string> to = (recipients ?? Enumerable.Empty<PlayFabPlayer>()).Select(p => p?.EntityKey?.Id).ToList();
            EngineLoop.Post(() =>
            {
                if (NetworkId == null) { Debug.LogError("[PlayFab Party] SendChatMessage: not in a network"); return; }
                foreach (PlayFabMultiplayerManager member in networks[NetworkId].Where(m => m != this && to.Contains(m.joinedAs.Id)).ToList())
                    member.OnChatMessageReceived?.Invoke(member, new PlayFabPlayer(joinedAs, false), message, ChatMessageType.Text);
            });
        }

        private bool CanAct(string call)
        {
            if (Entity != null) return true;
            Debug.LogError($"[PlayFab Party] {call}: no logged-in entity");
            return false;
        }

        private void Enter(string networkId)
        {
            if (NetworkId != null) Exit();
            joinedAs = Entity;
            NetworkId = networkId;
            networks[networkId].Add(this);
            OnNetworkJoined?.Invoke(this, networkId);
        }

        private void Exit()
        {
            string networkId = NetworkId;
            PFEntityKey me = joinedAs;
            List<PlayFabMultiplayerManager> members = networks[networkId];
            members.Remove(this);
            NetworkId = null;
            joinedAs = null;
            if (members.Count == 0) networks.Remove(networkId);
            foreach (PlayFabMultiplayerManager member in members.ToList())
                member.OnRemotePlayerLeft?.Invoke(member, new PlayFabPlayer(me, false));
            OnNetworkLeft?.Invoke(this, networkId);
        }
    }
}
