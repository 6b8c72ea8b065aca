/*
 * Renders one friends-list row and sends its remove and invite clicks to the friends and lobby
 * systems. A spawner calls Inject and then SetupFriend. SetupFriend fills the name and ID from the
 * PlayFab friend record. If that record carries a Steam ID that matches one of the local user's
 * Steam friends, it then overwrites the name, ID and avatar with Steam data. The click handlers
 * act on the FriendInfo stored by SetupFriend, so SetupFriend must run before any click.
 */
using Evlemex.OpenCoop.PlayFab;
using Evlemex.OpenCoop.PlayFab.Friends;
using Evlemex.OpenCoop.Views;
using Steamworks;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evlemex.OpenCoop
{
    /// <summary>
    /// Represent friend entry on friends list.
    /// UI Controller
    /// </summary>
    public class Friend : MonoBehaviour
    {
        [SerializeField] private RawImage avatar;
        [SerializeField] private TextMeshProUGUI friendName;
        [SerializeField] private TextMeshProUGUI friendID;
        [SerializeField] private Button inviteToGame;
        [SerializeField] private Button removeFromFriends;

        private IPlayFabLobbySystemFacade lobbySystemFacade;
        private IPlayFabFriendsSystem friendsSystem;
        /// <summary>
        /// Number of Steam friends to scan by index. The caller supplies it instead of this row
        /// asking Steam.
        /// </summary>
        private int friendsCount;

        private FriendInfo friendInfo;

        #region Installing
        public void Inject(IPlayFabLobbySystemFacade lobbySystemFacade, IPlayFabFriendsSystem friendsSystem)
        {
            this.friendsSystem = friendsSystem;
            this.lobbySystemFacade = lobbySystemFacade;
        }

        public void SetupFriend(FriendInfo friendInfo, int friendsCount)
        {
            this.friendInfo = friendInfo;
            friendName.text = friendInfo.Username;
            friendID.text = friendInfo.FriendPlayFabId;
            this.friendsCount = friendsCount;

            CheckIfSteamFriend(friendInfo, this);
        }

        public void SetupSteamFriend(string SteamName, string SteamID, Texture2D Avatar)
        {
            friendName.text = SteamName;
            friendID.text = SteamID;
            avatar.texture = Avatar;
        }
        #endregion

        #region InputCallbacks
        public void RemoveFriendOnClick()
        {
            friendsSystem.RemoveFriend(friendInfo);
        }

        public void InviteToGameOnClick()
        {
            lobbySystemFacade.InviteToLobby(friendInfo.FriendPlayFabId);
        }
        #endregion

        private void CheckIfSteamFriend(FriendInfo info, Friend friend)
        {
            // A record without Steam info keeps the PlayFab name and ID set in SetupFriend and
            // gets no avatar.
            if (info.SteamInfo != null)
            {
                for (int i = 0; i < friendsCount; i++)
                {
                    // Steam is initialized on start
                    CSteamID steamfriend = SteamFriends.GetFriendByIndex(i, EFriendFlags.k_EFriendFlagAll);
                    // The PlayFab record holds the Steam ID as text and m_SteamID is a ulong, so
                    // both are compared as decimal strings.
                    if (info.SteamInfo.SteamId == steamfriend.m_SteamID.ToString())
                    {
                        Texture2D avatar = GetSteamImageAsTexture(SteamFriends.GetMediumFriendAvatar(steamfriend));
                        friend.SetupSteamFriend(SteamFriends.GetFriendPersonaName(steamfriend), steamfriend.m_SteamID.ToString(), avatar);
                    }
                }
            }
        }

        #region SteamMethods
        /// <summary>
        /// Copies a Steam image handle into a new texture. It returns null if Steam cannot report
        /// the size or the pixels, and the row's avatar texture is then set to null.
        /// </summary>
        private Texture2D GetSteamImageAsTexture(int Image)
        {
            Texture2D texture = null;
            uint width;
            uint height;
            bool isValid = SteamUtils.GetImageSize(Image, out width, out height);
            if (isValid)
            {
                // Four bytes per pixel, so a 64 by 64 image needs 64*64*4 = 16384 bytes.
                byte[] image = new byte[width * height * 4];
                isValid = SteamUtils.GetImageRGBA(Image, image, (int)(width * height * 4));

                if (isValid)
                {
                    // RGBA32 matches the byte layout that GetImageRGBA writes, which
                    // LoadRawTextureData needs byte for byte. There is no mip chain, and the
                    // texture is flagged linear.
                    texture = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false, true);
                    texture.LoadRawTextureData(image);
                    texture.Apply();
                }
            }
            return texture;
        }

        #endregion
    }
}
