/*
 * Registers the friends list: a pool of friend-entry prefabs under friendsTransform, the view
 * contract bound to the scene instance, and the listener resolved to FriendsController, all with
 * viewMode.
 */
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop.Installer;
using UnityEngine;

namespace Evlemex.OpenCoop.Views
{
    public class FriendsViewInstaller : BaseMonoBehaviourInstaller
    {
        [SerializeField]
        private FriendsView friendsView;
        [SerializeField]
        private Friend friend;
        [SerializeField]
        private Transform friendsTransform;

        [SerializeField, Header("Views")]
        protected Mode viewMode;

        protected override void InstallSystem()
        {
            base.InstallSystem();

            // One entry is created up front. More are instantiated from the same prefab as needed.
            subContainer.BindMemoryPool<Friend, FriendPool<Friend>>().WithInitialSize(1).FromComponentInNewPrefab(friend).UnderTransform(friendsTransform);

            BindContractAndSubstitutionWithModeFromInstance<IFriendsView, FriendsView>(viewMode, friendsView);
            BindContractAndSubstitutionWithModeFromResolve<IFriendsListener, FriendsController>(viewMode);
        }
    }
}
