/*
 * Binds the PlayFab friends system under its contract straight into this installer's container,
 * using the inspector-chosen mode. Base runs first so subContainer is Container.
 */
using UnityEngine;
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop.Installer;
using Evlemex.OpenCoop.PlayFab;
using Evlemex.OpenCoop.PlayFab.Friends;

namespace Evlemex.OpenCoop.Installer
{
    public class PlayFabFriendsSystemInstaller : BaseMonoBehaviourInstaller
    {
        [SerializeField, Header("Systems")] 
        private Mode systemMode;

        protected override void InstallSystem()
        {
            base.InstallSystem();
            BindContractAndSubstitutionWithModeAsSingle<IPlayFabFriendsSystem, PlayFabFriendsSystem>(systemMode);
        }
    }   
}
