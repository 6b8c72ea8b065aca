/*
 * Adds to the base single-binding of the matchmaking facade by also binding
 * IPlayFabMatchmakingSystem to PlayFabMatchmakingSystem as a single. That binding uses the
 * playFabSystemMode chosen in the Inspector.
 */
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop.PlayFab;
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop.Installer
{
    public class PlayFabMatchmakingSystemInstaller : BaseInstallerAsSingle<IPlayFabMatchmakingSystemFacade, PlayFabMatchmakingSystemFacade>
    {
        [SerializeField] [Header("Systems")]
        private Mode playFabSystemMode;

        protected override void InstallSystem(DiContainer subContainer)
        {
            base.InstallSystem(subContainer);

            BindContractAndSubstitutionWithModeAsSingle<IPlayFabMatchmakingSystem, PlayFabMatchmakingSystem>(playFabSystemMode);
        }
    }
}
