/*
 * Inside the join facade's sub-container, also binds the join system under its contract with a
 * separately chosen mode. Base runs first because it sets subContainer and binds the facade.
 */
using UnityEngine;
using Zenject;
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop;
using Evlemex.OpenCoop.Installer;

namespace Evlemex.OpenCoop.Installer
{
    public class JoinSystemInstaller : BaseInstallerAsSingle<IJoinSystemFacade, JoinSystemFacade>
    {
        [SerializeField, Header("Systems")] 
        private Mode joinSystemMode;
        protected override void InstallSystem(DiContainer subContainer)
        {
            base.InstallSystem(subContainer);
            BindContractAndSubstitutionWithModeAsSingle<IJoinSystem, JoinSystem>(joinSystemMode);
        }
    }
}
