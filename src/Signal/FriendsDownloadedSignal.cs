/*
 * Signal carrying a downloaded friend list; the list reference is stored as given in a readonly
 * field.
 */
using System.Collections.Generic;
using Evlemex.Signal;
using PlayFab.ClientModels;

namespace Evlemex.OpenCoop.Signal
{
    public class FriendsDownloadedSignal : ICustomSignal
    {
        public readonly List<FriendInfo> downloadedFriends;

        public FriendsDownloadedSignal(List<FriendInfo> downloadedFriends)
        {
            this.downloadedFriends = downloadedFriends;
        }
    }
}
