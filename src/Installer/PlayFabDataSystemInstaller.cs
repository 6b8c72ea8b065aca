using UnityEngine;
using Zenject;
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop.Installer;
using Evlemex.OpenCoop.PlayFab;

namespace Evlemex.OpenCoop.Installer
{
    public class PlayFabDataSystemInstaller : BaseInstallerAsSingle<IPlayFabDataSystemFacade, PlayFabDataSystemFacade>
    {
        [SerializeField, Header("Systems")] 
        private Mode playFabDataMode;
        protected override void InstallSystem(DiContainer subContainer)
        {
            base.InstallSystem(subContainer);
            BindContractAndSubstitutionWithModeAsSingle<IPlayFabDataSystem, PlayFabDataSystem>(playFabDataMode);
        }
    }
}
