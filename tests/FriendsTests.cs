// Tests the friends job (job 11) through the host: add, remove, invite to the lobby, id types, Steam names.
using System;
using System.Linq;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Multiplayer;
using Steamworks;
using Xunit;

namespace OpenCoop.Tests
{
    public class FriendsTests
    {
        /// <summary>A first run that logs in one account (custom ID, or Steam with a user) and quits.</summary>
        private static (string folder, UserAccountInfo account) FirstAccount(params string[] options)
        {
            using var run = HostRun.Start(options);
            run.Run(options.Length == 0 ? "click LoginViewInput.OnCreateNewCustomIDAccountClick" : "click LoginViewInput.OnLoginWithSteamAccountClick", "wait 1");
            UserAccountInfo account = run.Ask<GetAccountInfoResult>((ok, fail) =>
                PlayFabClientAPI.GetAccountInfo(new GetAccountInfoRequest(), ok, fail)).AccountInfo;
            run.Run("quit");
            return (run.DataFolder, account);
        }

        /// <summary>A second run on that folder: another account (custom ID, or Steam with a user), in its
        /// own lobby, with the friends panel and its add form open.</summary>
        private static HostRun SecondInLobby(string folder, params string[] options)
        {
            HostRun run = HostRun.StartIn(folder, options);
            run.Run(options.Length == 0 ? "click LoginViewInput.OnCreateNewCustomIDAccountClick" : "click LoginViewInput.OnLoginWithSteamAccountClick", "wait 1",
                "click MainMenuViewInput.OnCreateButton", "click CreateGameViewInput.OnCreateLobbyButton", "wait 2",
                "click PreGameController.OnFriendsButton", "wait 1", "click FriendsViewInput.OnInviteFriendClick");
            return run;
        }

        private static string Add(HostRun run, int idType, string id) => run.Run(
            $"select FriendsController.idType {idType}", $"type FriendsController.idInputField {id}",
            "click FriendsViewInput.OnSendInviteFriendClick", "wait 1");

        /// <summary>The Friend entries on screen, each as its line and the lines indented under it.</summary>
        private static string[] Friends(HostRun run)
        {
            string[] lines = run.Screen().Split('\n');
            int Indent(string line) => line.Length - line.TrimStart().Length;
            return lines.Select((line, i) => (line, i)).Where(l => l.line.TrimStart().StartsWith("[Friend]"))
                .Select(l => string.Join("\n", lines.Skip(l.i + 1).TakeWhile(x => Indent(x) > Indent(l.line))))
                .ToArray();
        }

        [Fact]
        public void AddInviteAndRemoveAFriendFromTheLobby()
        {
            var (folder, first) = FirstAccount();
            using var run = SecondInLobby(folder);
            Assert.Empty(Friends(run));

            Add(run, 0, first.PlayFabId);
            string entry = Assert.Single(Friends(run));
            Assert.Contains($"\"{first.PlayFabId}\"", entry);

            PFEntityKey invitee = null;
            PlayFabMultiplayer.OnLobbySendInviteCompleted += (lobby, sender, to, result) => invitee = to;
            run.Run("click Friend.InviteToGameOnClick", "wait 1");
            Assert.Equal(first.TitleInfo.TitlePlayerAccount.Id, invitee?.Id);

            run.Run("click Friend.RemoveFriendOnClick", "wait 1");
            Assert.Empty(Friends(run));
        }

        [Fact]
        public void EachIdTypeFindsTheFriendByItsOwnField()
        {
            var (folder, first) = FirstAccount();
            using var run = SecondInLobby(folder);
            PlayFabClientAPI.StandInSetAccountNames(first.PlayFabId, "marsuser", "mars@example.org", "Mars Walker");

            // Dropdown options 1-3: Username, Email, DisplayName; each name exists only in its own field.
            foreach (var (type, id) in new[] { (1, "marsuser"), (2, "mars@example.org"), (3, "Mars Walker") })
            {
                string printed = Add(run, type, id);
                Assert.DoesNotContain("[PlayFabFriendsSystem]", printed);
                Assert.Contains($"\"{first.PlayFabId}\"", Assert.Single(Friends(run)));
                run.Run("click Friend.RemoveFriendOnClick", "wait 1");
                Assert.Empty(Friends(run));
            }
        }

        [Fact]
        public void AnUnknownIdKeepsTheListAsItWas()
        {
            var (folder, first) = FirstAccount();
            using var run = SecondInLobby(folder);
            Add(run, 0, first.PlayFabId);

            string printed = Add(run, 0, "NOSUCHPLAYER");
            Assert.Contains("Error: [PlayFabFriendsSystem]", printed);
            Assert.Contains($"\"{first.PlayFabId}\"", Assert.Single(Friends(run)));
        }

        [Fact]
        public void ASteamFriendShowsItsSteamName()
        {
            // bob plays through Steam and is a Steam friend of alice, who logs in with Steam too.
            var (folder, first) = FirstAccount("--steam-user", "bob");
            using var run = SecondInLobby(folder, "--steam-user", "alice");
            SteamFriends.StandInAddFriend(first.SteamInfo.SteamName);
            Add(run, 0, first.PlayFabId);

            string entry = Assert.Single(Friends(run));
            Assert.Contains($"\"{first.SteamInfo.SteamName}\"", entry);
            Assert.Contains($"\"{first.SteamInfo.SteamId}\"", entry);
            Assert.DoesNotContain(": none", entry);
        }
    }
}
