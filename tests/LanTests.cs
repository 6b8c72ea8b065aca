// Tests LAN play on the Mirror stand-in (jobs 5-8): create/host, chat, search, join, and their rules.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.OpenCoop.Signal;
using Evlemex.Signal;
using kcp2k;
using Mirror;
using UnityEngine;
using Xunit;
using Zenject;
using AuthRequest = Evlemex.OpenCoop.MirrorAsset.EvlemexNetworkAuthenticator.AuthRequestMessage;
using AuthResponse = Evlemex.OpenCoop.MirrorAsset.EvlemexNetworkAuthenticator.AuthResponseMessage;

namespace OpenCoop.Tests
{
    public class LanTests
    {
        private static readonly string[] CreateLobby =
            { "click MainMenuViewInput.OnCreateButton", "click CreateGameViewInput.OnCreateLobbyButton", "wait 2" };

        /// <summary>
        /// Casts the running NetworkManager singleton, so it is valid only while a HostRun is alive
        /// and throws InvalidCastException if the singleton is another manager type.
        /// </summary>
        private static EvlemexNetworkRoomManager RoomManager => (EvlemexNetworkRoomManager)NetworkManager.singleton;

        /// <summary>
        /// Regex.Escape makes the text literal, so a marker such as "[PreGameMirrorLobbyPlayer]"
        /// counts as itself and not as a character class; matches do not overlap.
        /// </summary>
        private static int Count(string screen, string text) => Regex.Matches(screen, Regex.Escape(text)).Count;

        /// <summary>
        /// Reaches a non-public instance method by reflection with one argument; a missing name
        /// gives a NullReferenceException from the null MethodInfo, and an exception inside the
        /// method arrives wrapped in a TargetInvocationException.
        /// </summary>
        private static void CallInternal(object target, string method, object argument) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new[] { argument });

        /// <summary>Another LAN server in the process: its own listening transport and a discovery answering with the response.</summary>
        private static void AdvertiseOtherServer(BaseEvlemexDiscoveryResponse response, ushort port)
        {
            // Each call builds a separate GameObject with its own transport on the given port, so
            // several fake servers can run beside the host's, one per distinct port.
            var go = new GameObject("OtherServer");
            var transport = go.AddComponent<KcpTransport>();
            transport.Port = port;
            // The transport starts listening before the discovery advertises, so a client that
            // finds this server already has something to connect to.
            transport.ServerStart();
            var discovery = go.AddComponent<EvlemexNetworkDiscovery>();
            // The discovery is filled from the project container before InitializeResponse and
            // AdvertiseServer run, matching the order a container-built object would get.
            ProjectContext.Instance.Container.Inject(discovery);
            CallInternal(discovery, "InitializeResponse", response);
            discovery.AdvertiseServer();
        }

        /// <summary>
        /// Feeds a packed message into the server side as if it arrived reliably from that
        /// connection id; the tests announce each id with OnServerConnected before sending on it.
        /// </summary>
        private static void FromClient<T>(KcpTransport transport, int connectionId, T message) where T : NetworkMessage =>
            transport.OnServerDataReceived(connectionId, new ArraySegment<byte>(NetworkMessages.Pack(message)), Channels.Reliable);

        [Fact]
        public void CreateGame_HostsTheLobby_ReadyEnablesStart_StartLoadsTheGameScene()
        {
            using var run = HostRun.Start("--only-mirror");
            string printed = run.Run(CreateLobby);
            string lobby = run.Screen();
            Assert.Contains("advertising", printed);
            Assert.Contains("== screen: LobbyScene", lobby);
            Assert.Contains($"text IpAddress: \"{RoomManager.networkAddress}\"", lobby);
            Assert.Equal(1, Count(lobby, "[PreGameMirrorLobbyPlayer]"));
            Assert.Contains($"text NetworkId: \"{RoomManager.LocalPlayer.netId}\"", lobby);
            Assert.Contains("text Label: \"You\"", lobby);
            // Before anyone is ready, the start button is listed with the "(not interactable)"
            // suffix.
            Assert.Contains("button StartButton (not interactable)", lobby);
            Assert.Contains("[ChatView]", lobby);

            string ready = run.Run("click PreGameMirrorLobbyPlayer.OnReadyButton", "screen");
            Assert.Contains("button ReadyButton (green)", ready);
            // The regex requires the line to end right after "StartButton", so it passes only once
            // the suffix is gone; \r? accepts either line ending.
            Assert.Matches(@"button StartButton\r?\n", ready);

            string game = run.Run("click PreGameViewInput.OnStartGameButton", "wait 3", "screen");
            Assert.Contains("== screen: GameScene", game);
            Assert.Contains("[GameView]", game);
            Assert.DoesNotContain("[PreGameView]", game);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState); // GameController.Initialize ran
        }

        [Fact]
        public void CreateGame_BackStopsTheHostAndShowsTheMainMenu()
        {
            using var run = HostRun.Start("--only-mirror");
            run.Run(CreateLobby);
            Assert.True(NetworkServer.active);
            string menu = run.Run("click PreGameViewInput.OnBackButton", "wait 1", "screen");
            Assert.False(NetworkServer.active);
            Assert.False(NetworkClient.active);
            Assert.Contains("== screen: MainMenuScene", menu);
            Assert.Contains("[MainMenuView]", menu);
            Assert.DoesNotContain("[PreGameView]", menu);
        }

        [Fact]
        public void Chat_ShowsTheSentMessageWithTimeAndYou_AndTheButtonsSetTheTitle()
        {
            using var run = HostRun.Start("--only-mirror");
            run.Run(CreateLobby);
            string sent = run.Run("type ChatView.inputField hello", "click ChatViewInput.OnSendButton", "screen");
            // Expects the author line as a hh:mm:ss time followed by "You", with the message text
            // on the very next line; the following assertion checks that the input field is
            // emptied after sending.
            Assert.Matches(@"text MessageAuthor: ""\d\d:\d\d:\d\d You""\r?\n\s*text MessageText: ""hello""", sent);
            Assert.Contains("input InputField: \"\"", sent);
            Assert.Contains("text ChatTitle: \"Team chat\"", run.Run("click ChatViewInput.OnTeamChatButton", "screen"));
            Assert.Contains("text ChatTitle: \"Global chat\"", run.Run("click ChatViewInput.OnGlobalChatButton", "screen"));

            // A team message shows only in the sender's team: the host's player is in team 0.
            Assert.Contains("text MessageText: \"ours\"",
                run.Run("click ChatViewInput.OnTeamChatButton", "type ChatView.inputField ours", "click ChatViewInput.OnSendButton", "screen"));
            // Calls the private RPC directly, as if the server relayed a message from another
            // player: text, team 2 (the host is in team 0) and a flag for whether it goes to
            // everyone.
            MethodInfo rpc = typeof(EvlemexNetworkRoomPlayer).GetMethod("RpcHandleMessage", BindingFlags.Instance | BindingFlags.NonPublic);
            rpc.Invoke(RoomManager.LocalPlayer, new object[] { "theirs", 2u, false });
            rpc.Invoke(RoomManager.LocalPlayer, new object[] { "to all", 2u, true });
            string screen = run.Screen();
            // Only the flag differs between the two calls, so "theirs" must stay hidden because of
            // its team, while "to all" shows despite the team.
            Assert.DoesNotContain("theirs", screen);
            Assert.Contains("text MessageText: \"to all\"", screen);
        }

        [Fact]
        public void Search_ShowsAnAdvertisingServer_AndAWrongPasswordShowsTheServersRefusal()
        {
            using var run = HostRun.Start("--only-mirror");
            string searching = run.Run("click MainMenuViewInput.OnSearchRoomButton", "click SearchViewInput.OnSearchOfflineButton", "wait 10", "screen");
            Assert.Contains("ServersPanel/", searching);
            // The timer counts down: ten seconds into the search it should read about 110, and the
            // range allows a second of rounding either way.
            int timer = int.Parse(Regex.Match(searching, @"text TimerText: ""(\d+)""").Groups[1].Value);
            Assert.InRange(timer, 108, 111);

            // A second server on port 7790 that reports two of four players and asks for a
            // password; the screen assertions below read these values back.
            AdvertiseOtherServer(new EvlemexDiscoveryResponse_OccupyMars
            {
                CurrentPlayers = 2, MaxPlayers = 4, ints = { 1, 1 },
                authRequestMessage = new AuthRequest { usePassword = true, authPassword = "encrypted", encryptionSalt = new byte[32] },
            }, 7790);
            // Gives discovery time to hear the advertisement before the screen is read.
            string found = run.Run("wait 4", "screen");
            Assert.Equal(1, Count(found, "[ServerButton_OccupyMars]"));
            Assert.Contains("text HostAddress: \"127.0.0.1\"", found);
            Assert.Contains("text PlayersCount: \"2\"", found);
            Assert.Contains("input Password: \"\"", found);
            Assert.Contains("text WeatherType: \"Hard\"", found);
            Assert.Contains("text TechTreeType: \"Advanced\"", found);

            // The other server's side: it takes the connection and answers the password with a refusal.
            const string refusal = "Wrong password";
            KcpTransport transport = RoomManager.Transport;
            AuthRequest? request = null;
            // Stands in for the other server: when the client sends its AuthRequest, the test
            // keeps it and answers with a refusal message.
            transport.SentToServer += bytes =>
            {
                if (NetworkMessages.TypeOf(bytes) != typeof(AuthRequest)) return;
                request = NetworkMessages.Unpack<AuthRequest>(bytes);
                var answer = new AuthResponse { code = 200, message = refusal };
                // Posting the answer delivers it on a later engine frame instead of inside the
                // client's own send call.
                EngineLoop.Post(() => transport.OnClientDataReceived(new ArraySegment<byte>(NetworkMessages.Pack(answer)), Channels.Reliable));
            };
            run.Run("type ServerButton_OccupyMars.password guess");
            EngineLoop.Post(() => transport.OnClientConnected()); // runs on the click's first frame, before the connect would fail
            string joined = run.Run("click ServerButton_OccupyMars.OnJoinButton", "wait 1", "screen");
            Assert.Contains("connecting to 127.0.0.1:", joined);
            // The password typed into the server button is what travels in the AuthRequest.
            Assert.Equal("guess", request?.authPassword);
            Assert.Contains($"text WrongPasswordText: \"{refusal}\"", joined);
            // After the refusal the client is no longer active, and the refusal text is shown on
            // the button.
            Assert.False(NetworkClient.active);
        }

        [Fact]
        public void JoinByAddress_ShowsTheFailurePanelForThreeSeconds()
        {
            using var run = HostRun.Start("--only-mirror");
            // The join is expected to fail; the failure panel must be visible at once, still
            // visible after 2 s, and gone after 3 s.
            string failed = run.Run("click MainMenuViewInput.OnJoinButton", "type JoinView.textInput 127.0.0.1", "click JoinViewInput.OnJoinButton", "screen");
            Assert.Contains("connecting to 127.0.0.1:", failed);
            Assert.Contains("[JoinView]", failed);
            Assert.Contains("ConnectionFailed/", failed);
            Assert.Contains("ConnectionFailed/", run.Run("wait 2", "screen"));
            string later = run.Run("wait 1", "screen");
            Assert.Contains("[JoinView]", later);
            Assert.DoesNotContain("ConnectionFailed/", later);
        }

        [Fact]
        public void Authenticator_AcceptsTheLobbyPassword_RefusesAndDisconnectsAWrongOne()
        {
            using var run = HostRun.Start("--only-mirror");
            string lobby = run.Run("click MainMenuViewInput.OnCreateButton", "toggle CreateGameView.lobbyPasswordToggle",
                "type CreateGameView.lobbyPassword secret", "click CreateGameViewInput.OnCreateLobbyButton", "wait 2", "screen");
            Assert.Equal(1, Count(lobby, "[PreGameMirrorLobbyPlayer]")); // the host's own client needs no password
            Assert.Contains("text Label: \"You\"", lobby);

            // A searching client learns that a password is asked, and neither the key nor the encrypted password.
            var found = new List<BaseEvlemexDiscoveryResponse>();
            // Subscribes before StartDiscovery so that no answer is missed; each found server's
            // response is collected.
            ProjectContext.Instance.Container.Resolve<ISignalSystemFacade>().SubscribeSignal<OfflineServerFoundSignal>(s => found.Add(s.ServerResponse));
            var searcher = new GameObject("Searcher").AddComponent<EvlemexNetworkDiscovery>();
            ProjectContext.Instance.Container.Inject(searcher);
            CallInternal(searcher, "InitializeRequest", new EvlemexDiscoveryRequest_OccupyMars());
            searcher.StartDiscovery();
            run.Run("wait 1");
            AuthRequest advertised = found.First().authRequestMessage;
            Assert.True(advertised.usePassword);
            // Only the usePassword flag is advertised: the password and the salt are empty or
            // absent in what a searching client receives.
            Assert.True(string.IsNullOrEmpty(advertised.authPassword) && (advertised.encryptionSalt?.Length ?? 0) == 0);

            KcpTransport transport = RoomManager.Transport;
            // Every reply the server sends to any connection is recorded; ReplyTo takes the first
            // AuthResponse for one id and fails the test through First if there is none.
            var replies = new List<(int id, byte[] bytes)>();
            transport.SentToClient += (id, bytes) => replies.Add((id, bytes));
            AuthResponse ReplyTo(int id) =>
                NetworkMessages.Unpack<AuthResponse>(replies.First(r => r.id == id && NetworkMessages.TypeOf(r.bytes) == typeof(AuthResponse)).bytes);

            // Two fake peers, ids 5 and 6 with their own addresses, connect and send the right and
            // the wrong password; the wait lets the server handle both.
            transport.OnServerConnected(5, "127.0.0.5");
            FromClient(transport, 5, new AuthRequest { authPassword = "secret", usePassword = true, encryptionSalt = Array.Empty<byte>() });
            transport.OnServerConnected(6, "127.0.0.6");
            FromClient(transport, 6, new AuthRequest { authPassword = "guess", usePassword = true, encryptionSalt = Array.Empty<byte>() });
            run.Run("wait 0.5");
            AuthResponse accepted = ReplyTo(5), refused = ReplyTo(6);
            // The test checks only that the two codes differ and that the refusal mentions the
            // password, not which code values are used.
            Assert.NotEqual(accepted.code, refused.code);
            Assert.Contains("password", refused.message, StringComparison.OrdinalIgnoreCase);

            // The accepted peer goes on: it readies and asks for its player, which joins the lobby.
            FromClient(transport, 5, new ReadyMessage());
            FromClient(transport, 5, new AddPlayerMessage());
            string joined = run.Run("wait 1.5", "screen");
            Assert.Equal(2, Count(joined, "[PreGameMirrorLobbyPlayer]"));
            Assert.Contains("text HostAddress: \"127.0.0.5:\"", joined);
            Assert.True(NetworkServer.connections.ContainsKey(5));
            Assert.False(NetworkServer.connections.ContainsKey(6)); // the refused peer was dropped after its message
        }

        [Fact]
        public void Discovery_DropsServersOutsideTheJoinLevels_AndBroadensTheFiltersAtHalfTime()
        {
            using var run = HostRun.Start("--only-mirror");
            run.Run("click MainMenuViewInput.OnSearchRoomButton", "click SearchViewInput.OnSearchOfflineButton");
            // A level-20 player searching beside the host's search: default filters keep minimum levels 15..20, broadened 10..20.
            var searcher = new GameObject("Level20Player").AddComponent<EvlemexNetworkDiscovery>();
            ProjectContext.Instance.Container.Inject(searcher);
            // A separate searcher with player level 20, built like the one in
            // AdvertiseOtherServer: injected, then initialized through its non-public method, then
            // started.
            CallInternal(searcher, "InitializeRequest", new EvlemexDiscoveryRequest_OccupyMars { PlayerLevel = 20 });
            searcher.StartDiscovery();
            // The player count tells the two servers apart on screen.
            AdvertiseOtherServer(new EvlemexDiscoveryResponse_OccupyMars { MinJoinLevel = 12, CurrentPlayers = 1, ints = { 0, 0 } }, 7791);
            AdvertiseOtherServer(new EvlemexDiscoveryResponse_OccupyMars { MinJoinLevel = 21, CurrentPlayers = 3, ints = { 0, 0 } }, 7792);

            // At 50 s the countdown reads 70 (so it started at 120), which is before the half-time
            // broadening at 60 s, so no server is shown yet.
            string before = run.Run("wait 50", "screen");
            Assert.Equal(0, Count(before, "[ServerButton_OccupyMars]"));
            Assert.Contains("text TimerText: \"70\"", before);

            // At 65 s the filters are broadened, so exactly one button appears, the one reporting
            // 1 player, which is the server with minimum level 12.
            string after = run.Run("wait 15", "screen");
            Assert.Equal(1, Count(after, "[ServerButton_OccupyMars]"));
            Assert.Contains("text PlayersCount: \"1\"", after);
        }

        [Fact]
        public void SearchTimer_CancelStopsIt_ItsEndCreatesALobby()
        {
            using var run = HostRun.Start("--only-mirror");
            // The search is cancelled after 10 s, then 115 s more pass, more than a full 120 s
            // countdown, so a timer that was still running would have ended.
            string cancelled = run.Run("click MainMenuViewInput.OnSearchRoomButton", "click SearchViewInput.OnSearchOfflineButton", "wait 10",
                "click SearchViewInput.OnCancelOfflineSearchButton", "wait 115", "screen");
            Assert.Contains("[SearchView]", cancelled);
            Assert.DoesNotContain("TimerText", cancelled);
            // With the timer stopped, its end never fires: no timer text and no server.
            Assert.False(NetworkServer.active);

            // The same 125 s without cancelling lets the countdown run out, and its end hosts a
            // lobby with only the host's player.
            string created = run.Run("click SearchViewInput.OnSearchOfflineButton", "wait 10", "wait 115", "screen");
            Assert.True(NetworkServer.active);
            Assert.Contains("== screen: LobbyScene", created);
            Assert.Contains("[PreGameView]", created);
            Assert.Equal(1, Count(created, "[PreGameMirrorLobbyPlayer]"));
        }
    }
}
