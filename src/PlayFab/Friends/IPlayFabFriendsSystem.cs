/*
 * PlayFab friends contract: a friends list property, downloading it, inviting by a chosen id type,
 * removing an entry, plus debug and testing hooks.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace Evlemex.OpenCoop.PlayFab.Friends
{
    public interface IPlayFabFriendsSystem
	{
		List<FriendInfo> Friends { get; }

		void DownloadFriendsList();
		/// <summary>
		/// idType picks how friendId is read: PlayFabId, Username, Email or DisplayName.
		/// </summary>
		void InviteFriend(FriendIdType idType, string friendId);
		void RemoveFriend(FriendInfo friendInfo);

		void DEBUG_AllFriends();	
		void TESTING_AddFriend();

	}
}
