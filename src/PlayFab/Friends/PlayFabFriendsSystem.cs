using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using Evlemex.OpenCoop.Signal;
using Evlemex.Signal;
using UnityEngine;

namespace Evlemex.OpenCoop.PlayFab.Friends
{
    /// <summary>
    /// Keeps the logged-in player's PlayFab friend list. Every change (add, remove) downloads the
    /// list again, and each download ends with FriendsDownloadedSignal.
    /// </summary>
    public class PlayFabFriendsSystem : IPlayFabFriendsSystem
    {
        private readonly ISignalSystemFacade signalSystemFacade;

        /// <summary>
        /// Kept only so TESTING_AddFriend can repeat the last invite. Both fields are set before
        /// the request goes out, so a failed invite is still repeatable.
        /// </summary>
        private FriendIdType lastInviteIdType;
        private string lastInviteFriendId;

        public List<FriendInfo> Friends { get; private set; } = new List<FriendInfo>();

        public PlayFabFriendsSystem(ISignalSystemFacade signalSystemFacade)
        {
            this.signalSystemFacade = signalSystemFacade;
        }

        public void DownloadFriendsList()
        {
            PlayFabClientAPI.GetFriendsList(new GetFriendsListRequest(), OnFriendsListDownloaded, OnError);
        }

        public void InviteFriend(FriendIdType idType, string friendId)
        {
            lastInviteIdType = idType;
            lastInviteFriendId = friendId;

            var request = new AddFriendRequest();
            // An idType outside these four cases sends the request with no friend field set.
            switch (idType)
            {
                case FriendIdType.PlayFabId:
                    request.FriendPlayFabId = friendId;
                    break;
                case FriendIdType.Username:
                    request.FriendUsername = friendId;
                    break;
                case FriendIdType.Email:
                    request.FriendEmail = friendId;
                    break;
                case FriendIdType.DisplayName:
                    request.FriendTitleDisplayName = friendId;
                    break;
            }

            // Friends is not edited locally; it changes only when the follow-up download returns.
            PlayFabClientAPI.AddFriend(request, result => DownloadFriendsList(), OnError);
        }

        public void RemoveFriend(FriendInfo friendInfo)
        {
            PlayFabClientAPI.RemoveFriend(new RemoveFriendRequest { FriendPlayFabId = friendInfo.FriendPlayFabId },
                result => DownloadFriendsList(), OnError);
        }

        /// <summary>
        /// Logs the list as last downloaded.
        /// </summary>
        public void DEBUG_AllFriends()
        {
            Debug.Log($"[PlayFabFriendsSystem] {Friends.Count} friends");
            foreach (FriendInfo friend in Friends)
            {
                Debug.Log($"[PlayFabFriendsSystem] {friend.FriendPlayFabId} {friend.Username} {friend.TitleDisplayName}");
            }
        }

        /// <summary>
        /// Sends the last add-friend request again, e.g. after it failed.
        /// </summary>
        public void TESTING_AddFriend()
        {
            // An invite made with a null or empty id also counts as none.
            if (string.IsNullOrEmpty(lastInviteFriendId))
            {
                Debug.Log("[PlayFabFriendsSystem] No friend was added yet");
                return;
            }

            InviteFriend(lastInviteIdType, lastInviteFriendId);
        }

        private void OnFriendsListDownloaded(GetFriendsListResult result)
        {
            // A null list from PlayFab becomes an empty one, so Friends is never null.
            Friends = result.Friends ?? new List<FriendInfo>();
            signalSystemFacade.FireSignal(new FriendsDownloadedSignal(Friends));
        }

        /// <summary>
        /// Errors are only logged. No signal fires, so listeners keep the last downloaded list.
        /// </summary>
        private void OnError(PlayFabError error)
        {
            Debug.LogError($"[PlayFabFriendsSystem] {error.GenerateErrorReport()}");
        }
    }
}
