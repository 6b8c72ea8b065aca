/*
 * Inside the hybrid lag compensation facade's sub-container, also binds the hybrid lag
 * compensation system under its contract with its own inspector-chosen mode. Base runs first,
 * because the helper call relies on the subContainer it sets and on the facade binding it adds.
 */
using UnityEngine;
using Zenject;
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop;
using Evlemex.OpenCoop.HybridLagCompensation;
using Evlemex.OpenCoop.Installer;

namespace Evlemex.OpenCoop.Installer
{
    public class HybridLagCompensationInstaller : BaseInstallerAsSingle<IHybridLagCompensationSystemFacade, HybridLagCompensationSystemFacade>
    {
        [SerializeField, Header("Systems")] 
        private Mode hybridLagCompensationSystemMode;
        protected override void InstallSystem(DiContainer subContainer)
        {
            base.InstallSystem(subContainer);
            BindContractAndSubstitutionWithModeAsSingle<IHybridLagCompensationSystem, HybridLagCompensationSystem>(hybridLagCompensationSystemMode);
        }
    }
}
