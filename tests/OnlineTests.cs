// Tests online play on the PlayFab stand-in through the host: lobby, ready, start, party chat, online search, invitations, and their rules.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Evlemex.OpenCoop;
using Evlemex.OpenCoop.PlayFab;
using PlayFab;
using PlayFab.Multiplayer;
using PlayFab.Party;
using Xunit;

namespace OpenCoop.Tests
{
    public class OnlineTests
    {
        /// <summary>Starts the host in PlayFab mode, logged in with a new custom ID.</summary>
        private static HostRun LoggedIn()
        {
            // Each caller gets a fresh account, because the new-account click makes one every
            // time.
            HostRun run = HostRun.Start();
            Assert.Contains("Login success", run.Run("click LoginViewInput.OnCreateNewCustomIDAccountClick", "wait 1"));
            return run;
        }

        /// <summary>
        /// Goes from the main menu to a created lobby and returns the printed output with the
        /// screen. The two-second wait covers the lobby creation callbacks.
        /// </summary>
        private static string CreateLobby(HostRun run) =>
            run.Run("click MainMenuViewInput.OnCreateButton", "click CreateGameViewInput.OnCreateLobbyButton", "wait 2", "screen");

        /// <summary>
        /// Reads the host's lobby settings; CurrentLobby is null while the host is in no lobby.
        /// </summary>
        private static PlayFabLobbySystemSettings LobbySettings(HostRun run) => run.Host.Scenes.LobbySettings.settings;

        private static PlayFabAuthenticationContext Me(HostRun run) => run.Host.Scenes.LoginSettings.settings.PlayFabAuthenticationContext;

        /// <summary>A second player: another account logged in with its own context, allowed to act in lobbies.</summary>
        private static PlayFabAuthenticationContext SecondPlayer(HostRun run)
        {
            // A new GUID custom ID on each call means each second player is a separate account.
            PlayFabAuthenticationContext context = run.Login(Guid.NewGuid().ToString());
            // Sets the multiplayer entity token for the new context, so that context can create,
            // join and update lobbies.
            PlayFabMultiplayer.SetEntityToken(context);
            return context;
        }

        /// <summary>The second player creates a public lobby whose search properties come from the game's SearchProperty.</summary>
        private static Lobby SecondPlayerLobby(HostRun run, PlayFabAuthenticationContext player, string password)
        {
            Lobby lobby = null;
            // The handler only stores the lobby; it ignores the result code, so a failed create
            // leaves the lobby null and the assert below catches it.
            Action<Lobby, int> created = (l, result) => lobby = l;
            PlayFabMultiplayer.OnLobbyCreateAndJoinCompleted += created;
            // Create(1, password, Waiting) yields number_key1 "1", string_key1 set to the password
            // and string_key2 "Waiting", as the search property test asserts.
            PlayFabMultiplayer.CreateAndJoinLobby(player, new LobbyCreateConfiguration
            {
                MaxMemberCount = 4,
                AccessPolicy = LobbyAccessPolicy.Public,
                SearchProperties = new SearchProperty_OccupyMars().Create(1, password, LobbyStatus.Waiting)
            }, new LobbyJoinConfiguration());
            // The short wait lets the host loop deliver the completion event. Without it the lobby
            // would still be null here.
            run.Run("wait 0.1");
            // Unsubscribing stops later lobby creations from writing into this closure.
            PlayFabMultiplayer.OnLobbyCreateAndJoinCompleted -= created;
            Assert.NotNull(lobby);
            return lobby;
        }

        /// <summary>
        /// Opens the search view and starts an online search. The half-second wait covers the first
        /// query before the screen is dumped.
        /// </summary>
        private static string Search(HostRun run) =>
            run.Run("click MainMenuViewInput.OnSearchRoomButton", "click SearchViewInput.OnSearchOnlineButton", "wait 0.5", "screen");

        /// <summary>
        /// Escaping makes bracketed parts like "[PreGameLobbyPlayer]" match literally. The result
        /// is the number of non-overlapping occurrences.
        /// </summary>
        private static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

        [Fact]
        public void CreateOnlineGame_ReadyStartsTheGameAndBackLeaves()
        {
            using HostRun run = LoggedIn();
            string screen = CreateLobby(run);
            Lobby first = LobbySettings(run).CurrentLobby;
            Assert.Contains("== screen: LobbyScene", screen);
            // The lobby view shows the lobby ID in its IpAddress field.
            Assert.Contains($"text IpAddress: \"{first.Id}\"", screen);
            Assert.Equal(1, Count(screen, "[PreGameLobbyPlayer]"));
            Assert.Contains($"text PlayFabId: \"{Me(run).EntityId}\"", screen);
            Assert.Contains("text OwnerText: \"Owner\"", screen);
            Assert.Contains("text LocalPlayerText: \"You\"", screen);
            // The owner starts not ready, so the ready button is red and start is disabled until
            // every member is ready.
            Assert.Contains("button ReadyButton (red)", screen);
            Assert.Contains("button StartButton (not interactable)", screen);
            Assert.Contains($"input NetworkIdTextBox: \"{PlayFabMultiplayerManager.Get().NetworkId}\" (read-only)", screen);
            // The NetworkID member property posted for this player equals the party network ID,
            // which is how members find the chat network.
            Assert.Equal(PlayFabMultiplayerManager.Get().NetworkId, first.GetMemberProperties(new PFEntityKey(Me(run)))["NetworkID"]);

            string menu = run.Run("click PreGameViewInput.OnBackButton", "wait 1", "screen");
            Assert.Contains("[Lobby] Successfully left lobby", menu);
            Assert.Contains("[MainMenuView]", menu);
            // Leaving removes the only member and clears the party network ID.
            Assert.Empty(first.GetMembers());
            Assert.Null(PlayFabMultiplayerManager.Get().NetworkId);

            screen = CreateLobby(run);
            Lobby lobby = LobbySettings(run).CurrentLobby;
            // Each create makes a new lobby rather than reusing the one just left.
            Assert.NotEqual(first.Id, lobby.Id);
            Assert.Contains($"text IpAddress: \"{lobby.Id}\"", screen);
            screen = run.Run("click PreGameLobbyPlayer.readyButton", "screen");
            Assert.Contains("button ReadyButton (green)", screen);
            // The regex requires the line to end right after the button name, which means start is
            // now interactable.
            Assert.Matches("button StartButton\r?\n", screen);

            // The address and port are read before starting, so they can be compared with what the
            // start posts.
            string address = PlayFabSettings.StandInServerAddress, port = PlayFabSettings.StandInServerPort.ToString();
            string started = run.Run("click PreGameViewInput.OnStartGameButton", "wait 1", "screen");
            Assert.Contains("Created server request", started);
            Assert.Contains($"IP: {address} .Port: {port}", started);
            // Starting posts Address and Port as lobby properties and sets string_key2, the status
            // shown in search lists, to "Started".
            Assert.Equal(address, lobby.GetLobbyProperties()["Address"]);
            Assert.Equal(port, lobby.GetLobbyProperties()["Port"]);
            Assert.Equal("Started", lobby.GetSearchProperties()["string_key2"]);
            Assert.Contains("== screen: GameScene", started);
            // Within three more seconds the host connects over KCP to that address and port, and
            // it ends back on the main menu scene.
            string ended = run.Run("wait 3", "screen");
            Assert.Contains($"[KcpTransport] connecting to {address}:{port}", ended);
            Assert.Contains("== screen: MainMenuScene", ended);
            Assert.Contains("[MainMenuView]", ended);
        }

        [Fact]
        public void PartyChat_ShowsOwnMessageAndCrossesTheNetworkBothWays()
        {
            using HostRun run = LoggedIn();
            CreateLobby(run);
            PlayFabAuthenticationContext other = SecondPlayer(run);
            PlayFabMultiplayerManager party = PlayFabMultiplayerManager.StandInGetFor(other);
            var received = new List<string>();
            party.OnChatMessageReceived += (sender, from, message, type) => received.Add(from.EntityKey.Id + ": " + message);
            // The second player joins the host's party network, and the short wait lets the join
            // complete before chatting.
            party.JoinNetwork(PlayFabMultiplayerManager.Get().NetworkId);
            run.Run("wait 0.1");

            string screen = run.Run("type ChatView.inputField hi", "click ChatViewInput.OnSendButton", "screen");
            // The sender sees its own message with an hh:mm:ss time and "You" as author. The input
            // field is cleared after sending.
            Assert.Matches("text MessageAuthor: \"\\d\\d:\\d\\d:\\d\\d You\"\\s+text MessageText: \"hi\"", screen);
            Assert.Contains("input InputField: \"\"", screen);
            // The other player receives exactly one message, tagged with the host's entity ID.
            Assert.Equal(new[] { Me(run).EntityId + ": hi" }, received);

            party.SendChatMessage("hello", party.RemotePlayers);
            screen = run.Run("wait 0.1", "screen");
            // A remote message is shown with the sender's entity ID in place of "You".
            Assert.Matches($"text MessageAuthor: \"\\d\\d:\\d\\d:\\d\\d {other.EntityId}\"[^\\n]*\\s+text MessageText: \"hello\"", screen);

            // Each network left clears the chat and the network id: moving to the other player's new network, then leaving it.
            party.LeaveNetwork();
            // The other player leaves the host's network and makes a new one, which the host then
            // joins, so the host leaves one network and enters another.
            party.CreateAndJoinNetwork();
            run.Run("wait 0.1");
            PlayFabMultiplayerManager.Get().JoinNetwork(party.NetworkId);
            screen = run.Run("wait 0.1", "type ChatView.inputField again", "click ChatViewInput.OnSendButton", "screen");
            // The earlier "hello" is gone, so switching networks cleared the chat before the new
            // message was sent.
            Assert.DoesNotContain("text MessageText: \"hello\"", screen);
            Assert.Contains("text MessageText: \"again\"", screen);
            PlayFabMultiplayerManager.Get().LeaveNetwork();
            screen = run.Run("wait 0.1", "screen");
            Assert.DoesNotContain("[ChatMessage]", screen);
            Assert.Contains("input NetworkIdTextBox: \"\"", screen);
        }

        [Fact]
        public void SearchOnline_ListsALobbyAndJoinsItWithTheRightPasswordOnly()
        {
            using HostRun run = LoggedIn();
            PlayFabAuthenticationContext other = SecondPlayer(run);
            Lobby lobby = SecondPlayerLobby(run, other, "secret");

            string screen = Search(run);
            Assert.Contains($"text LobbyId: \"{lobby.Id}\"", screen);
            Assert.Contains("text PlayersCount: \"1\"", screen);
            Assert.Contains("text LobbyStatus: \"Waiting\"", screen);
            // The password panel is not open until a join is tried.
            Assert.DoesNotContain("PasswordParent/", screen);
            run.Run("wait 10");
            // After ten more seconds the output holds two "Found" lines: the first query and one
            // repeat, ten seconds apart.
            Assert.Equal(2, Count(run.Output, "Found: 1 lobbies."));

            screen = run.Run("click BaseOnlineServerButton.OnJoinButton", "type BaseOnlineServerButton.password wrong", "click BaseOnlineServerButton.acceptPassword", "screen");
            Assert.Contains("PasswordParent/", screen);
            // A wrong password keeps the panel open and shows the wrong-password text.
            Assert.Contains("text WrongPasswordText:", screen);
            screen = run.Run("wait 2.5", "screen");
            Assert.Contains("text WrongPasswordText:", screen);
            screen = run.Run("wait 0.5", "screen");
            // The text is still there at 2.5 seconds and the panel is gone by 3 seconds, so it
            // closes between those times without a join.
            Assert.DoesNotContain("PasswordParent/", screen);
            Assert.Single(lobby.GetMembers());

            // The right password joins, and the lobby now has two players, the host among its
            // members.
            screen = run.Run("click BaseOnlineServerButton.OnJoinButton", "type BaseOnlineServerButton.password secret", "click BaseOnlineServerButton.acceptPassword", "wait 1", "screen");
            Assert.Contains("== screen: LobbyScene", screen);
            Assert.Contains($"text IpAddress: \"{lobby.Id}\"", screen);
            Assert.Equal(2, Count(screen, "[PreGameLobbyPlayer]"));
            Assert.Contains(lobby.GetMembers(), m => m.Id == Me(run).EntityId);
        }

        [Fact]
        public void SearchOnline_JoiningALobbyThatIsGoneFailsAndStaysInTheSearch()
        {
            using HostRun run = LoggedIn();
            PlayFabAuthenticationContext other = SecondPlayer(run);
            // An empty password lets the join button join directly without the password panel.
            Lobby lobby = SecondPlayerLobby(run, other, "");
            Assert.Contains($"text LobbyId: \"{lobby.Id}\"", Search(run));
            // The owner leaves after the search listed the lobby, so the button on screen points
            // at a lobby that is gone.
            lobby.Leave(other);
            run.Run("wait 0.1");

            string screen = run.Run("click BaseOnlineServerButton.OnJoinButton", "wait 1", "screen");
            Assert.Contains("LobbyNotFound", screen);
            Assert.Contains("[SearchView]", screen);
            Assert.Null(LobbySettings(run).CurrentLobby);
            // A second click fails the same way, so the failure leaves the button usable.
            Assert.Contains("LobbyNotFound", run.Run("click BaseOnlineServerButton.OnJoinButton", "wait 1"));
        }

        [Fact]
        public void SearchOnlineAgain_QueriesOnceEveryTenSecondsAndNotAfterCancelOrBack()
        {
            using HostRun run = LoggedIn();
            // Opens the search view and cancels at once, so the next click starts from the search
            // view.
            run.Run("click MainMenuViewInput.OnSearchRoomButton", "click SearchViewInput.OnSearchOnlineButton", "click SearchViewInput.OnCancelOnlineSearchButton");
            // Queries run at once and then every ten seconds: at 0, 10 and 20 seconds within the
            // 25-second wait, giving three "Found" lines.
            Assert.Equal(3, Count(run.Run("click SearchViewInput.OnSearchOnlineButton", "wait 25"), "Found:"));
            // After a cancel no query runs for twenty seconds.
            Assert.Equal(0, Count(run.Run("click SearchViewInput.OnCancelOnlineSearchButton", "wait 20"), "Found:"));
            // Going back right after starting leaves only the immediate query: one "Found" line.
            Assert.Equal(1, Count(run.Run("click SearchViewInput.OnSearchOnlineButton", "click SearchViewInput.OnBackOnlineButton", "wait 20"), "Found:"));
        }

        [Fact]
        public void SearchOnlineTimerEnd_CreatesTheSameLobbyAsTheCreateButton()
        {
            using HostRun run = LoggedIn();
            // After 122 seconds of searching with no lobby found, the host ends in its own lobby.
            // The screen matches one made with the create button.
            string screen = run.Run("click MainMenuViewInput.OnSearchRoomButton", "click SearchViewInput.OnSearchOnlineButton", "wait 122", "screen");
            Assert.Contains("== screen: LobbyScene", screen);
            Assert.Contains("text LocalPlayerText: \"You\"", screen);
            Assert.Contains("button StartButton (not interactable)", screen);
            Assert.Contains($"input NetworkIdTextBox: \"{PlayFabMultiplayerManager.Get().NetworkId}\" (read-only)", screen);
            // The lobby is made without a second connect attempt being reported.
            Assert.DoesNotContain("Already connected", run.Output);
            // Searching stops once the lobby is made, so fifteen seconds bring no further query.
            Assert.Equal(0, Count(run.Run("wait 15"), "Found:"));
        }

        [Fact]
        public void Invitation_DeclineHidesThePanelAndAcceptJoinsTheLobby()
        {
            using HostRun run = LoggedIn();
            PlayFabAuthenticationContext other = SecondPlayer(run);
            Lobby lobby = SecondPlayerLobby(run, other, "secret");
            var me = new PFEntityKey(Me(run));

            // An invite from the other player's lobby reaches the host within 0.1 seconds, and the
            // panel names the inviter's entity ID.
            lobby.SendInvite(other, me);
            string screen = run.Run("wait 0.1", "screen");
            Assert.Contains($"text InvitingPlayerID: \"{other.EntityId}\"", screen);
            screen = run.Run("click InvitationViewInput.OnDeclineClick", "screen");
            Assert.DoesNotContain("InvitationPanel/", screen);
            // Declining hides the panel and leaves the lobby with only its owner.
            Assert.Single(lobby.GetMembers());

            lobby.SendInvite(other, me);
            // A second invite shows the panel again, so a decline does not block later invites.
            Assert.Contains("InvitationPanel/", run.Run("wait 0.1", "screen"));
            // Accepting joins even though the lobby has a password, and no password prompt appears
            // on the way.
            screen = run.Run("click InvitationViewInput.OnAcceptClick", "wait 1", "screen");
            Assert.Contains("== screen: LobbyScene", screen);
            Assert.Contains($"text IpAddress: \"{lobby.Id}\"", screen);
            Assert.Contains("text LocalPlayerText: \"You\"", screen);
            Assert.Contains(lobby.GetMembers(), m => m.Id == me.Id);

            lobby.PostUpdate(other, new LobbyDataUpdate { LobbyProperties = new Dictionary<string, string> { ["Address"] = "localhost", ["Port"] = "7002" } });
            // Address and Port posted together in one update make the joined player connect
            // exactly once.
            Assert.Equal(1, Count(run.Run("wait 0.5"), "Connecting directly to server..."));
        }

        [Fact]
        public void SearchProperty_CreateAndMergedUpdateReachTheSearchList()
        {
            using HostRun run = LoggedIn();
            PlayFabAuthenticationContext other = SecondPlayer(run);
            Lobby lobby = SecondPlayerLobby(run, other, "secret");
            Assert.Equal(new Dictionary<string, string> { ["number_key1"] = "1", ["string_key1"] = "secret", ["string_key2"] = "Waiting" },
                lobby.GetSearchProperties());
            Search(run);

            // The update keeps the lobby's current search properties. It replaces number_key1 with
            // "3", adds string_key3, and copies the lobby's member limit and access policy.
            LobbyDataUpdate update = new SearchProperty_OccupyMars().CrateLobbyDataForUpdate(lobby,
                new Dictionary<string, string> { ["number_key1"] = "3", ["string_key3"] = "x" });
            Assert.Equal(new Dictionary<string, string> { ["number_key1"] = "3", ["string_key1"] = "secret", ["string_key2"] = "Waiting", ["string_key3"] = "x" },
                update.SearchProperties);
            Assert.Equal(lobby.MaxMemberCount, update.MaxMemberCount);
            Assert.Equal(lobby.AccessPolicy, update.AccessPolicy);
            lobby.PostUpdate(other, update);

            string screen = run.Run("wait 10", "screen");
            // After the next query the list shows "3" players while the lobby has one member, so
            // the count shown comes from number_key1.
            Assert.Contains("text PlayersCount: \"3\"", screen);
            Assert.Contains("text LobbyStatus: \"Waiting\"", screen);
            // string_key1 still holds the password, so joining asks for it.
            Assert.Contains("PasswordParent/", run.Run("click BaseOnlineServerButton.OnJoinButton", "screen"));

            lobby.Leave(other);
            screen = run.Run("wait 10", "screen");
            // When the lobby's only member leaves, the next query finds none and the list has no
            // entries.
            Assert.Contains("Found: 0 lobbies.", screen);
            Assert.DoesNotContain("[BaseOnlineServerButton]", screen);
        }

        [Fact]
        public void OwnerLobby_PublishesThePlayerCountAndStartsOnlyWhenEveryMemberIsReady()
        {
            using HostRun run = LoggedIn();
            CreateLobby(run);
            Lobby lobby = LobbySettings(run).CurrentLobby;
            PlayFabAuthenticationContext other = SecondPlayer(run);
            // The second player joins through the lobby's connection string, bypassing the search
            // list.
            PlayFabMultiplayer.JoinLobby(other, lobby.ConnectionString, new Dictionary<string, string>());
            string screen = run.Run("wait 0.1", "click PreGameLobbyPlayer.readyButton", "screen");
            // Once the member joins, the owner posts the member count to number_key1 as "2".
            Assert.Equal("2", lobby.GetSearchProperties()["number_key1"]);
            Assert.Equal(2, Count(screen, "[PreGameLobbyPlayer]"));
            Assert.Contains("button ReadyButton (green)", screen);
            // The owner is ready but the other member is not, so start stays disabled.
            Assert.Contains("button StartButton (not interactable)", screen);

            lobby.PostUpdate(other, new Dictionary<string, string> { ["ReadyStatus"] = "true" });
            screen = run.Run("wait 0.1", "screen");
            // The lower-case "true" turns both buttons green, but start stays disabled, so the
            // start check and the button colour read the value differently.
            Assert.Equal(2, Count(screen, "(green)"));
            Assert.Contains("button StartButton (not interactable)", screen);

            lobby.PostUpdate(other, new Dictionary<string, string> { ["ReadyStatus"] = "True" });
            // "True" from the other member enables start.
            Assert.Matches("button StartButton\r?\n", run.Run("wait 0.1", "screen"));

            screen = run.Run("click PreGameLobbyPlayer.readyButton", "screen");
            // Unready again on the owner's side disables start once more.
            Assert.Contains("button StartButton (not interactable)", screen);
        }

        [Fact]
        public void JoinedLobby_AfterACreate_StartsOnceOnAddressAndPortInOneUpdateAndNeverPostsTheCount()
        {
            using HostRun run = LoggedIn();
            CreateLobby(run);
            // The host creates and leaves a lobby first, so the join below follows an earlier
            // owned lobby.
            run.Run("click PreGameViewInput.OnBackButton", "wait 1");
            PlayFabAuthenticationContext other = SecondPlayer(run);
            Lobby lobby = SecondPlayerLobby(run, other, "");
            Search(run);
            string joined = run.Run("click BaseOnlineServerButton.OnJoinButton", "wait 1", "screen");
            Assert.Contains("== screen: LobbyScene", joined);
            // The join completion is handled exactly once.
            Assert.Equal(1, Count(joined, "[Lobby] OnLobbyJoinCompleted"));
            // With two members the count stays "1", so the joined player, who is not the owner,
            // posts no count.
            Assert.Equal("1", lobby.GetSearchProperties()["number_key1"]);

            lobby.PostUpdate(other, new LobbyDataUpdate { LobbyProperties = new Dictionary<string, string> { ["Address"] = "127.0.0.1" } });
            string screen = run.Run("wait 0.5", "screen");
            lobby.PostUpdate(other, new LobbyDataUpdate { LobbyProperties = new Dictionary<string, string> { ["Port"] = "7001" } });
            screen += run.Run("wait 0.5", "screen");
            // Address and Port arriving in separate updates start no connection, even though both
            // properties are now set.
            Assert.DoesNotContain("Connecting", screen);
            Assert.DoesNotContain("== screen: GameScene", screen);

            lobby.PostUpdate(other, new LobbyDataUpdate { LobbyProperties = new Dictionary<string, string> { ["Address"] = "localhost", ["Port"] = "7002" } });
            screen = run.Run("wait 0.5", "screen");
            // Address and Port in one update start exactly one connection and switch to the game
            // scene.
            Assert.Equal(1, Count(screen, "Connecting directly to server..."));
            Assert.Contains("== screen: GameScene", screen);
            Assert.Contains("[KcpTransport] connecting to localhost:7002", run.Run("wait 2"));
            // Across the whole run nothing tried an owner-only lobby update from the joined
            // player.
            Assert.DoesNotContain("NotLobbyOwner", run.Output);
        }
    }
}
