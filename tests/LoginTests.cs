// Tests the login job (job 3) through the host: new, existing and auto custom ID, Steam, the data written after login.
using System;
using System.Text.Json;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Multiplayer;
using UnityEngine;
using Xunit;
using Mars = Evlemex.OpenCoop.Keys.Keys.OccupyMars;

namespace OpenCoop.Tests
{
    public class LoginTests
    {
        /// <summary>The account the game is logged in to, asked of the PlayFab service.</summary>
        private static UserAccountInfo Account(HostRun run) =>
            run.Ask<GetAccountInfoResult>((ok, fail) => PlayFabClientAPI.GetAccountInfo(new GetAccountInfoRequest(), ok, fail)).AccountInfo;

        /// <summary>
        /// Reads one screen dump and requires three things: the main menu and invitation views are
        /// present, and the login view is gone.
        /// </summary>
        private static void AssertMenuShown(HostRun run)
        {
            string screen = run.Screen();
            Assert.Contains("[MainMenuView]", screen);
            Assert.Contains("[InvitationView]", screen);
            Assert.DoesNotContain("[LoginView]", screen);
        }

        /// <summary>
        /// Treats a login as not happened only if all three signs agree: no success line was
        /// printed, the client API reports no login, and the screen still has the login view and no
        /// main menu.
        /// </summary>
        private static void AssertLoginStays(HostRun run, string printed)
        {
            Assert.DoesNotContain("Login success", printed);
            Assert.False(PlayFabClientAPI.IsClientLoggedIn());
            string screen = run.Screen();
            Assert.Contains("[LoginView]", screen);
            Assert.DoesNotContain("[MainMenuView]", screen);
        }

        [Fact]
        public void NewCustomIdLogsInWritesThePlayersLookAndListensForInvites()
        {
            using var run = HostRun.Start();
            // Creating a new custom-ID account is one click; the one-second wait gives the login
            // callbacks time to reach the screen.
            string printed = run.Run("click LoginViewInput.OnCreateNewCustomIDAccountClick", "wait 1");
            AssertMenuShown(run);

            UserAccountInfo account = Account(run);
            // The success line must carry the PlayFab ID of the account the service reports, so a
            // login to any other account fails this match.
            Assert.Matches("Login success.*" + account.PlayFabId, printed);

            // Reads the player data back from the service. Indexing a missing key throws instead
            // of failing an assert, and each of the two entries must parse as JSON holding its
            // property.
            var data = run.Ask<GetUserDataResult>((ok, fail) => PlayFabClientAPI.GetUserData(new GetUserDataRequest(), ok, fail)).Data;
            Assert.True(JsonDocument.Parse(data[Mars.PLAYER_SUIT].Value).RootElement.TryGetProperty(Mars.PLAYER_SUIT_COLOR, out _));
            Assert.True(JsonDocument.Parse(data[Mars.PLAYER_FACE].Value).RootElement.TryGetProperty(Mars.PLAYER_FACE_TYPE, out _));

            // Invite listening starts only once the entity key is built from the entity token.
            EntityKey entity = account.TitleInfo.TitlePlayerAccount;
            Assert.Equal(LobbyInviteListenerStatus.Listening,
                PlayFabMultiplayer.GetLobbyInviteListenerStatus(new PFEntityKey(entity.Id, entity.Type)));
        }

        [Fact]
        public void ExistingCustomIdLogsInToItsAccountAndAnUnknownOneFails()
        {
            string folder, playFabId;
            // The first run is disposed before the second starts in the same data folder. The
            // second run therefore sees only what the first left on disk, including the kept
            // custom ID.
            using (var first = HostRun.Start())
            {
                first.Run("click LoginViewInput.OnCreateNewCustomIDAccountClick", "wait 1");
                playFabId = Account(first).PlayFabId;
                folder = first.DataFolder;
            }
            using var run = HostRun.StartIn(folder);
            string printed = run.Run("click LoginViewInput.ShowCustomIDPanelOnClick",
                "type LoginView.idInputField NO-SUCH-ID", "click LoginViewInput.OnLoginWithExistCustomIDClick", "wait 1");
            // An unknown ID is refused by the service, and the failure line names that ID. The
            // login screen must stay exactly as it was.
            Assert.Matches("Login failed.*NO-SUCH-ID", printed);
            AssertLoginStays(run, printed);

            // The second login types the ID that the first run kept under the "guid" key. It must
            // reach the same account the first run created.
            run.Run("click LoginViewInput.ShowCustomIDPanelOnClick",
                "type LoginView.idInputField " + PlayerPrefs.GetString("guid"),
                "click LoginViewInput.OnLoginWithExistCustomIDClick", "wait 1");
            AssertMenuShown(run);
            Assert.Equal(playFabId, Account(run).PlayFabId);
        }

        [Fact]
        public void EmptyIdMakesNoCallAndClosesThePanel()
        {
            using var run = HostRun.Start();
            // The panel's input must be listed before the empty login, so its absence afterwards
            // shows that the click closed the panel.
            Assert.Contains("IdInputField", run.Run("click LoginViewInput.ShowCustomIDPanelOnClick", "screen"));
            string printed = run.Run("click LoginViewInput.OnLoginWithExistCustomIDClick", "wait 1");

            // The service refuses an empty custom ID, so a call would have logged a failure.
            Assert.DoesNotContain("Login failed", printed);
            AssertLoginStays(run, printed);
            string screen = run.Screen();
            Assert.DoesNotContain("IdInputField", screen);
            // Closing the panel brings back the account choice buttons.
            Assert.Contains("OnCreateNewCustomIDAccountClick", screen);
        }

        [Fact]
        public void AutoLoginReusesTheKeptIdOnTheNextRun()
        {
            string folder, playFabId;
            using (var first = HostRun.Start())
            {
                first.Run("click LoginViewInput.OnAutoLoginClick", "wait 1");
                AssertMenuShown(first);
                playFabId = Account(first).PlayFabId;
                folder = first.DataFolder;
            }
            // Auto login in the same folder must reuse the ID the first run kept. It must not make
            // a new account, so the PlayFab IDs must match.
            using var run = HostRun.StartIn(folder);
            run.Run("click LoginViewInput.OnAutoLoginClick", "wait 1");
            AssertMenuShown(run);
            Assert.Equal(playFabId, Account(run).PlayFabId);
        }

        [Fact]
        public void SteamLoginNeedsSteamAndThenLogsInTheSteamAccount()
        {
            string folder;
            using (var noSteam = HostRun.Start())
            {
                // With no Steam user there is no failure line and no login, so nothing reached the
                // service.
                string printed = noSteam.Run("click LoginViewInput.OnLoginWithSteamAccountClick", "wait 1");
                Assert.DoesNotContain("Login failed", printed);
                AssertLoginStays(noSteam, printed);
                folder = noSteam.DataFolder;
            }

            string steamAccount;
            // The extra arguments give the host a Steam user, and the account reached must carry
            // that user as its Steam name.
            using (var steam = HostRun.StartIn(folder, "--steam-user", "alice"))
            {
                steam.Run("click LoginViewInput.OnLoginWithSteamAccountClick", "wait 1");
                AssertMenuShown(steam);
                UserAccountInfo account = Account(steam);
                Assert.Equal("alice", account.SteamInfo?.SteamName);
                steamAccount = account.PlayFabId;
            }
            // Auto login in the same folder, with Steam present, must pick the Steam account made
            // above rather than a custom-ID one.
            using var auto = HostRun.StartIn(folder, "--steam-user", "alice");
            auto.Run("click LoginViewInput.OnAutoLoginClick", "wait 1");
            AssertMenuShown(auto);
            Assert.Equal(steamAccount, Account(auto).PlayFabId);
        }
    }
}
