/*
 * Drives the friends panel: it asks the friends system for the friend list, turns each FriendInfo
 * into a pooled Friend row, and handles the panel's buttons. Initialize subscribes to three
 * signals, fills the ID-type dropdown and shows the view; Dispose unsubscribes and returns every
 * row to the pool. A ShowFriendsViewSignal or the refresh button starts a download. The
 * FriendsDownloadedSignal that follows rebuilds the rows from friendsSystem.Friends and opens the
 * panel. A lobby-disconnected signal runs Dispose.
 */
using Evlemex.OpenCoop.PlayFab;
using Evlemex.OpenCoop.PlayFab.Friends;
using Evlemex.OpenCoop.Signal;
using Evlemex.OpenCoop.Views;
using Evlemex.Signal;
using PlayFab.ClientModels;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop
{
    public class FriendsController : MonoBehaviour, IFriendsController, IFriendsListener
    {
        private ISignalSystemFacade signalSystem;
        private IPlayFabFriendsSystem friendsSystem;
        private IPlayFabLobbySystemFacade lobbySystemFacade;
        private IFriendsView friendsView;
        private FriendPool<Friend> friendPool;
        [SerializeField] private TMP_InputField idInputField;
        [SerializeField] private TMP_Dropdown idType;

        /// <summary>
        /// Rows currently on screen. The pool owns them, so each one is despawned before the list
        /// is cleared.
        /// </summary>
        private List<Friend> displayedFriendsList = new List<Friend>();
        /// <summary>
        /// Steam friend count read at the last rebuild and passed to every row.
        /// </summary>
        private int friendsCount;

        #region Installing
        [Inject]
        public void Inject(
            ISignalSystemFacade signalSystem,
            IPlayFabFriendsSystem friendsSystem,
            IPlayFabLobbySystemFacade lobbySystemFacade,
            IFriendsView friendsView,
            FriendPool<Friend> friendPool)
        {
            this.signalSystem = signalSystem;
            this.friendsSystem = friendsSystem;
            this.lobbySystemFacade = lobbySystemFacade;

            this.friendsView = friendsView;
            this.friendPool = friendPool;
        }
        #endregion

        #region Controller
        public void Initialize()
        {
            SubscribeSignals();
            SetupIDTypeDropdown();

            Show();
        }

        public void Dispose()
        {
            UnsubscribeSignals();
            CleanOldList();
        }

        public void Show()
        {
            friendsView.ShowView();
        }

        public void Hide()
        {
            friendsView.HideView();
        }
        #endregion

        private void SubscribeSignals()
        {
            signalSystem.SubscribeSignal<ShowFriendsViewSignal>(ShowFriendsViewCallback);
            signalSystem.SubscribeSignal<FriendsDownloadedSignal>(DownloadFriendsCallback);
            signalSystem.SubscribeSignal<PlayFabLobby_LobbyDisconnectedSignal>(LobbyDisconnectedSignal);
        }

        private void UnsubscribeSignals()
        {
            signalSystem.UnsubscribeSignal<ShowFriendsViewSignal>(ShowFriendsViewCallback);
            signalSystem.UnsubscribeSignal<FriendsDownloadedSignal>(DownloadFriendsCallback);
            signalSystem.UnsubscribeSignal<PlayFabLobby_LobbyDisconnectedSignal>(LobbyDisconnectedSignal);
        }

        private void SetupIDTypeDropdown()
        {
            // The option texts are the enum names, and OnSendInviteFriendClick parses them back,
            // so these texts and FriendIdType must stay in step.
            idType.options.Clear();
            idType.options.Add(new TMP_Dropdown.OptionData(FriendIdType.PlayFabId.ToString()));
            idType.options.Add(new TMP_Dropdown.OptionData(FriendIdType.Username.ToString()));
            idType.options.Add(new TMP_Dropdown.OptionData(FriendIdType.Email.ToString()));
            idType.options.Add(new TMP_Dropdown.OptionData(FriendIdType.DisplayName.ToString()));
        }
        
        #region SignalCallbacks
        private void ShowFriendsViewCallback()
        {
            friendsSystem.DownloadFriendsList();
        }

        private void DownloadFriendsCallback()
        {
            RefreshFriendsUI(friendsSystem.Friends);
            friendsView.SetPanelVisibility(true);
        }

        private void LobbyDisconnectedSignal()
        {
            // Dispose removes every signal subscription, so after a lobby disconnect this
            // controller reacts to nothing until Initialize runs again.
            Dispose();
        }
        #endregion

        #region RefreshFriendsUI
        /// <summary>
        /// With no rows on screen there is nothing to despawn, so the new list spawns at once.
        /// Otherwise the old rows go back to the pool first, so a refresh does not duplicate
        /// entries.
        /// </summary>
        private void RefreshFriendsUI(List<FriendInfo> friendsList)
        {
            // Friends List was empty
            if(displayedFriendsList.Count == 0)
            {
                SpawnNewList(friendsList);
                return;
            }

            CleanOldList();
            SpawnNewList(friendsList);
        }

        private void CleanOldList()
        {
            foreach (Friend friend in displayedFriendsList)
            {
                friendPool.Despawn(friend);
            }
            // Clearing after despawning leaves the list empty for the next rebuild; the row
            // objects stay with the pool.
            displayedFriendsList.Clear();
        }

        private void SpawnNewList(List<FriendInfo> friendsList)
        {
            // Read from Steam once per rebuild rather than once per row.
            friendsCount = Steamworks.SteamFriends.GetFriendCount(Steamworks.EFriendFlags.k_EFriendFlagAll);
            foreach (FriendInfo info in friendsList)
            {
                // Spawn new Friend
                Friend friend = friendPool.Spawn();
                // Pooled rows are not injected by the container, so they are wired here. Inject
                // must come before SetupFriend so the row's buttons have their systems.
                friend.Inject(lobbySystemFacade, friendsSystem);
                friend.SetupFriend(info, friendsCount);
                displayedFriendsList.Add(friend);
            }
        }

        #endregion

        #region InputCallbacks
        public void OnSendInviteFriendClick()
        {
            // The selected option's text is turned back into the enum: index 2 holds "Email" and
            // parses to FriendIdType.Email. If parsing failed, value would be the enum's default.
            Enum.TryParse(idType.options[idType.value].text, out FriendIdType value);
            friendsSystem.InviteFriend(value, idInputField.text);
        }

        public void OnRefreshClick()
        {
            friendsSystem.DownloadFriendsList();
        }

        public void OnInviteFriendClick()
        {
            friendsView.SetAddFriendsPanelVisibility(true);
        }

        public void OnExitFriendViewButton()
        {
            friendsView.SetPanelVisibility(false);
        }

        public void OnExitInviteFriendViewClick()
        {
            friendsView.SetAddFriendsPanelVisibility(false);

        }
        #endregion
    }

}
