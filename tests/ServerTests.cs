// Tests the dedicated server, the in-game network utilities and matchmaking (jobs 2, 13, 14).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Evlemex.OpenCoop;
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.OpenCoop.PlayFab;
using Evlemex.OpenCoop.Signal;
using Evlemex.Signal;
using kcp2k;
using Mirror;
using PlayFab;
using PlayFab.MultiplayerModels;
using UnityEngine;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

namespace OpenCoop.Tests
{
    public class ServerTests
    {
        [Fact]
        public void DedicatedServerStartsTheAgentListsItsPlayersAndQuitsOnShutdown()
        {
            // Batch mode runs the host as a dedicated server, and it starts the hosting agent
            // during start-up.
            using var run = HostRun.Start("-batchmode");
            PlayFabSettings.StandInServerPort = 7790;   // the hosting agent's game port for this server
            Assert.Contains("[PlayFabServerSystem] Agent started", run.Output);

            string printed = run.Run("wait 0.8");
            // The server is not ready 0.8 seconds in, but is ready by 1.2 seconds. Setting the
            // port just after start therefore still takes effect.
            Assert.DoesNotContain("Ready for players", printed);
            Assert.False(NetworkServer.active);
            printed = run.Run("wait 0.4");
            Assert.Contains("Ready for players on port 7790", printed);
            Assert.Contains("server listening on port 7790", printed);
            var transport = (KcpTransport)Transport.active;
            Assert.True(NetworkServer.active && transport.ServerActive());
            Assert.Equal(7790, transport.Port);
            // The agent reports the game as active once the server is ready.
            Assert.Equal(PlayFab.MultiplayerAgent.Model.GameState.Active, PlayFabMultiplayerAgentAPI.CurrentState.CurrentGameState);
            string screen = run.Screen();
            Assert.Contains("== screen: GameScene", screen);
            // The dedicated server's game scene has no chat or login view.
            Assert.DoesNotContain("[ChatView]", screen);
            Assert.DoesNotContain("[LoginView]", screen);

            // Two players connect as Mirror clients do: auth request, then ready and add-player.
            foreach (int id in new[] { 5, 6 })
            {
                transport.OnServerConnected(id, "127.0.0." + id);
                Send(transport, id, NetworkMessages.Pack(new EvlemexNetworkAuthenticator.AuthRequestMessage
                    { authPassword = "", encryptionSalt = Array.Empty<byte>() }));
                run.Run("wait 0.2");
                Send(transport, id, NetworkMessages.Pack(new ReadyMessage()));
                Send(transport, id, NetworkMessages.Pack(new AddPlayerMessage()));
                run.Run("wait 0.2");
                // Each connection must now own a player object.
                Assert.NotNull(NetworkServer.connections[id].identity);
            }
            // The agent's player list holds the connection IDs as strings, in connect order.
            Assert.Equal(new[] { "5", "6" }, AgentPlayers());

            transport.OnServerDisconnected(5);
            run.Run("wait 0.2");
            // A disconnect removes that player from the agent's list.
            Assert.Equal(new[] { "6" }, AgentPlayers());

            PlayFabMultiplayerAgentAPI.RequestShutdown();
            printed = run.Run("wait 4.9");
            Assert.Contains("Shutdown requested by the agent", printed);
            // The shutdown request is logged within 4.9 seconds, but nothing quits yet.
            Assert.False(EngineLoop.QuitRequested || run.Host.Quit);
            printed = run.Run("wait 0.2");
            Assert.Contains("[PlayFabServerSystem] Shutting down", printed);
            // By 5.1 seconds the server shuts down, and both the engine loop and the host are
            // marked to quit.
            Assert.True(EngineLoop.QuitRequested && run.Host.Quit);
        }

        [Fact]
        public void NetworkUtilitiesInTheGameSceneRunThroughTheLocalRoomPlayer()
        {
            using var run = StartLanGame();
            int trees = Trees();

            // Key C registers the RPC on first use, spawns a tree with authority, and prints a
            // random integer from 0 to 49.
            string printed = run.Run("key C");
            Assert.Contains("RegisterRPC", printed);
            Assert.Contains("Has autority, manage object: Tree(Clone)", printed);
            // The printed number is parsed with the current culture, the same one it was printed
            // with.
            int number = int.Parse(RandomResult(printed), CultureInfo.CurrentCulture);
            Assert.InRange(number, 0, 49);
            Assert.Equal(trees + 1, Trees());

            printed = run.Run("key D");
            // Key D prints no registration, so registration happens once per run. It prints a
            // random float from 2.4 to 4.6 and spawns a second tree.
            Assert.DoesNotContain("RegisterRPC", printed);
            Assert.Contains("Has autority, manage object: Tree(Clone)", printed);
            float fraction = float.Parse(RandomResult(printed), CultureInfo.CurrentCulture);
            Assert.InRange(fraction, 2.4f, 4.6f);
            Assert.Equal(trees + 2, Trees());

            printed = run.Run("click TestNetworkSendFileObject.TestConnectionSpeed", "wait 1");
            Assert.Matches(@"Package transfered in [\d.]+ ms", printed);

            NetworkIdentity interaction = Object.FindObjectOfType<TestInteractionObject>().netIdentity;
            // The interaction object has no owner until interacted with. After that it is owned by
            // the host's local connection.
            Assert.Null(interaction.connectionToClient);
            printed = run.Run("click TestInteractionObject.OnInteract");
            Assert.Same(NetworkServer.localConnection, interaction.connectionToClient);
            Assert.Contains("InteractCMD", printed);
            Assert.Contains("InteractRPC has", printed);

            uint player = Object.FindObjectOfType<EvlemexNetworkRoomManager>().LocalPlayer.netId;
            printed = run.Run($"click TestInteractionObject.ManageInteractRespondAnotherPlayers {player}");
            // Given the local room player's netId, the room player plays the animation.
            Assert.Contains($"[EvlemexNetworkRoomPlayer] OnAnimation{player}", printed);
            printed = run.Run($"click TestInteractionObject.ManageInteractRespondAnotherPlayers {interaction.netId}");
            Assert.DoesNotContain("OnAnimation", printed);
            // Given a netId that is not a room player, it reports that and plays no animation.
            Assert.Contains($"No room player with netId {interaction.netId}", printed);

            var pings = new List<PlayerPingSignal>();
            Signals().SubscribeSignal<PlayerPingSignal>(pings.Add);
            Object.FindObjectOfType<EvlemexNetworkRoomManager>().LocalPlayer.SendActualRtt(player, 0.05);
            // SendActualRtt fires exactly one PlayerPingSignal, carrying the given player ID and
            // round-trip time.
            Assert.Equal((player, 0.05), (Assert.Single(pings).PlayerId, pings[0].Rtt));
        }

        [Fact]
        public void StartServerMenuSpawnsTheBallInTheGameScene()
        {
            // Mirror-only mode starts without PlayFab login.
            using var run = HostRun.Start("--only-mirror");
            Assert.Contains("== screen: GameScene", run.Run("click EvlemexNetworkRoomManager.StartServerButton", "wait 1", "screen"));
            // Exactly one SpawnPrefab(Clone) is spawned, and it belongs to GameScene rather than
            // the scene left behind.
            NetworkIdentity ball = Assert.Single(NetworkServer.spawned.Values, identity => identity.name == "SpawnPrefab(Clone)");
            Assert.Equal("GameScene", ball.gameObject.scene.name);
        }

        [Fact]
        public void MatchedTicketJoinedBySecondPlayerChangesTheServerScene()
        {
            using var run = HostRun.Start();
            run.Run("click LoginViewInput.OnAutoLoginClick", "wait 1", "click MainMenuViewInput.OnCreateButton",
                "click CreateGameViewInput.OnCreateLobbyButton", "wait 2");
            Assert.Contains("== screen: LobbyScene", run.Screen());
            // The services are resolved from the lobby scene's container, so this must happen
            // while LobbyScene is loaded.
            DiContainer lobby = Object.FindObjectOfType<SceneContext>().Container;
            var matchmaking = lobby.Resolve<IPlayFabMatchmakingSystemFacade>();
            string local = lobby.Resolve<IPlayFabLoginSystemSettings>().PlayFabAuthenticationContext.EntityId;
            // Initialize must come before StartGame.
            matchmaking.Initialize();

            // Two other players match a ticket of their own: the service tells them, not this player.
            PlayFabAuthenticationContext third = run.Login("third-player"), fourth = run.Login("fourth-player");
            // The third player's ticket gives up after 120 seconds, and the fourth player joins it
            // to make a match of their own.
            string theirs = run.Ask<CreateMatchmakingTicketResult>((ok, fail) => PlayFabMultiplayerAPI.CreateMatchmakingTicket(new CreateMatchmakingTicketRequest
                {
                    AuthenticationContext = third, QueueName = "OpenCoopQueue", GiveUpAfterSeconds = 120, Creator = Player(third)
                }, ok, fail)).TicketId;
            JoinTicket(fourth, "OpenCoopQueue", theirs);
            // Their match neither reaches this player nor moves it out of the lobby.
            Assert.DoesNotContain("TicketStatusChanged", run.Run("wait 1"));
            Assert.Contains("== screen: LobbyScene", run.Screen());

            matchmaking.StartGame();
            // The ticket ID is taken from the printed creation line; if that line is missing it is
            // empty and the lookup below fails.
            string ticketId = Regex.Match(run.Run("wait 0.2"), @"Ticket created: (\S+)").Groups[1].Value;
            GetMatchmakingTicketResult ticket = GetTicket(run, matchmaking, ticketId);
            Assert.Equal("WaitingForMatch", ticket.Status);
            // A new ticket waits with only the local player as member.
            Assert.Equal(new[] { local }, ticket.Members.Select(m => m.Entity.Id));

            // A second player, with its own login, joins the ticket through the service's API.
            PlayFabAuthenticationContext other = run.Login("second-player");
            JoinTicket(other, ticket.QueueName, ticketId);

            string printed = run.Run("wait 2");
            Assert.Contains("[PreGameController] TicketStatusChanged Matched", printed);
            // The match is logged by the pre-game controller and switches the host to the game
            // scene.
            Assert.Contains("== screen: GameScene", run.Screen());
            ticket = GetTicket(run, matchmaking, ticketId);
            Assert.Equal(ticketId, ticket.TicketId);
            Assert.Equal("Matched", ticket.Status);
            // The ticket members are listed in join order: the local player, then the player who
            // joined.
            Assert.Equal(new[] { local, other.EntityId }, ticket.Members.Select(m => m.Entity.Id));
        }

        [Fact]
        public void InteractionRequestInsideTheIntervalWaitsUntilItHasPassed()
        {
            using var run = StartLanGame();
            // Sets a two-second interval between interaction requests.
            Signals().FireSignal(new PlayerControlInteractionIntervalChangeSingal(2));

            Assert.Contains("GiveAuthorityCMD", run.Run("click TestInteractionObject.OnInteract"));
            string printed = run.Run("click TestInteractionObject.OnInteract", "wait 1.5");
            // A second request inside the interval is held, and nothing is granted within 1.5
            // seconds.
            Assert.DoesNotContain("GiveAuthorityCMD", printed);
            printed = run.Run("wait 0.5");
            // Half a second later the interval has passed and the held request is granted exactly
            // once.
            Assert.Single(Regex.Matches(printed, @"GiveAuthorityCMD true"));
            Assert.Contains("InteractRPC has", printed);
        }

        [Fact]
        public void SentFilesArriveWholeWhetherOrNotTheirSizeIsAMultipleOfAPackage()
        {
            using var run = StartLanGame();
            EvlemexNetworkRoomPlayer player = Object.FindObjectOfType<EvlemexNetworkRoomManager>().LocalPlayer;
            var target = Object.FindObjectOfType<TestNetworkSendFileObject>();
            // Reads the private list the room player fills as file packages arrive, so the bytes
            // received can be compared whole.
            var received = (List<byte>)typeof(EvlemexNetworkRoomPlayer)
                .GetField("packageReciveBytes", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(player);

            run.Run("click TestNetworkSendFileObject.TestConnectionSpeed", "wait 1");
            // The speed test sends the 10KBFile resource, and every byte arrives in order.
            Assert.Equal(((TextAsset)Resources.Load("10KBFile", typeof(TextAsset))).bytes, received.ToArray());

            // With an interaction interval, two packages go out per interval: 3 packages take one
            // interval, 5 and a part three; a small file sent long after the last goes at once.
            Signals().FireSignal(new PlayerControlInteractionIntervalChangeSingal(0.5));
            // The second size is 51300 bytes, five full 10240-byte packages plus a 100-byte
            // remainder that needs its own package.
            foreach ((int size, double ms) in new[] { (3 * 10240, 500.0), (5 * 10240 + 100, 1500.0), (5000, 0.0) })
            {
                byte[] file = new byte[size];
                // Seeding with the size gives each file different contents, which stay the same on
                // every run.
                new System.Random(size).NextBytes(file);
                // NetworkTime.time is passed as the send start, from which the printed transfer
                // time is measured.
                player.SendFile(target, file, NetworkTime.time);
                string printed = run.Run("wait 3");
                Assert.Equal(file, received.ToArray());
                string took = Regex.Match(printed, @"Package transfered in (\S+) ms").Groups[1].Value;
                // The printed time must fall between the expected time and 50 ms after it.
                Assert.InRange(double.Parse(took, CultureInfo.CurrentCulture), ms, ms + 50);
            }
        }

        /// <summary>
        /// Creates a Mirror-only lobby, readies, and starts, leaving the host in the game scene
        /// with a local room player.
        /// </summary>
        private static HostRun StartLanGame()
        {
            HostRun run = HostRun.Start("--only-mirror");
            run.Run("click MainMenuViewInput.OnCreateButton", "click CreateGameViewInput.OnCreateLobbyButton", "wait 1",
                "click PreGameMirrorLobbyPlayer.OnReadyButton", "click PreGameViewInput.OnStartGameButton", "wait 3");
            Assert.Contains("== screen: GameScene", run.Screen());
            return run;
        }

        /// <summary>
        /// Hands packed bytes to the server as if they had arrived from that connection on the
        /// reliable channel.
        /// </summary>
        private static void Send(KcpTransport transport, int connectionId, byte[] packed) =>
            transport.OnServerDataReceived(connectionId, new ArraySegment<byte>(packed), Channels.Reliable);

        /// <summary>
        /// Player IDs from the hosting agent's current state, in list order.
        /// </summary>
        private static string[] AgentPlayers() =>
            PlayFabMultiplayerAgentAPI.CurrentState.CurrentPlayers.Select(p => p.PlayerId).ToArray();

        /// <summary>
        /// Counts the spawned objects named "Tree(Clone)".
        /// </summary>
        private static int Trees() => NetworkServer.spawned.Values.Count(i => i.gameObject.name == "Tree(Clone)");

        /// <summary>
        /// Takes the first value printed after "Random result"; it is empty if there is none.
        /// </summary>
        private static string RandomResult(string printed) => Regex.Match(printed, @"Random result (\S+)").Groups[1].Value;

        /// <summary>
        /// Resolves the signal system from the current scene's container.
        /// </summary>
        private static ISignalSystemFacade Signals() =>
            Object.FindObjectOfType<SceneContext>().Container.Resolve<ISignalSystemFacade>();

        private static MatchmakingPlayer Player(PlayFabAuthenticationContext player) =>
            new MatchmakingPlayer { Entity = new EntityKey { Id = player.EntityId, Type = player.EntityType } };

        /// <summary>
        /// Failure ends the test with the service's error report. Success is ignored, so callers
        /// wait for the join's effects themselves.
        /// </summary>
        private static void JoinTicket(PlayFabAuthenticationContext player, string queue, string ticketId) =>
            PlayFabMultiplayerAPI.JoinMatchmakingTicket(new JoinMatchmakingTicketRequest
                {
                    AuthenticationContext = player, QueueName = queue, TicketId = ticketId, Member = Player(player)
                }, r => { }, e => Assert.Fail(e.GenerateErrorReport()));

        /// <summary>
        /// The callback arrives on the host loop, so the 0.2-second wait must run before the result
        /// is read.
        /// </summary>
        private static GetMatchmakingTicketResult GetTicket(HostRun run, IPlayFabMatchmakingSystemFacade matchmaking, string ticketId)
        {
            GetMatchmakingTicketResult result = null;
            matchmaking.GetTicket(ticketId, r => result = r);
            run.Run("wait 0.2");
            Assert.NotNull(result);
            return result;
        }
    }
}
