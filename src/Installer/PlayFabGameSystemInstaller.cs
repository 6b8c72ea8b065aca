/*
 * Inside the PlayFab game facade's sub-container, also binds the PlayFab game system under its
 * contract with its own inspector-chosen mode. Base must run first because it sets subContainer
 * and binds the facade.
 */
using UnityEngine;
using Zenject;
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop.Installer;
using Evlemex.OpenCoop.PlayFab;

namespace Evlemex.OpenCoop.Installer
{
    public class PlayFabGameSystemInstaller : BaseInstallerAsSingle<IPlayFabGameSystemFacade, PlayFabGameSystemFacade>
    {
        [SerializeField, Header("Systems")] 
        private Mode playFabGameMode;
        protected override void InstallSystem(DiContainer subContainer)
        {
            base.InstallSystem(subContainer);
            BindContractAndSubstitutionWithModeAsSingle<IPlayFabGameSystem, PlayFabGameSystem>(playFabGameMode);
        }
    }
}
