/*
 * Inside the game facade's sub-container, also binds the game system under its contract with a
 * separately chosen mode. Base runs first because it sets subContainer and binds the facade.
 */
using UnityEngine;
using Zenject;
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop;
using Evlemex.OpenCoop.Installer;

namespace Evlemex.OpenCoop.Installer
{
    public class GameSystemInstaller : BaseInstallerAsSingle<IGameSystemFacade, GameSystemFacade>
    {
        [SerializeField, Header("Systems")] 
        private Mode gameSystemMode;

        protected override void InstallSystem(DiContainer subContainer)
        {
            base.InstallSystem(subContainer);
            BindContractAndSubstitutionWithModeAsSingle<IGameSystem, GameSystem>(gameSystemMode);
        }
    }
}
