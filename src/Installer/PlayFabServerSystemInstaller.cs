/*
 * After the base installer binds the server facade, this class binds IPlayFabServerSystem to
 * PlayFabServerSystem as a single. That binding is governed by the playFabServerMode set in the
 * Inspector.
 */
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop.PlayFab;
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop.Installer
{
    public class PlayFabServerSystemInstaller : BaseInstallerAsSingle<IPlayFabServerSystemFacade, PlayFabServerSystemFacade>
    {
        [SerializeField] [Header("Systems")]
        private Mode playFabServerMode;

        protected override void InstallSystem(DiContainer subContainer)
        {
            base.InstallSystem(subContainer);

            BindContractAndSubstitutionWithModeAsSingle<IPlayFabServerSystem, PlayFabServerSystem>(playFabServerMode);
        }
    }
}
