/*
 * Runs the base installer for the timer facade, then binds ITimerSystem to TimerSystem as a single
 * under the Inspector-set timerSystemMode.
 */
using Evlemex.OpenCoop.Enums;
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop.Installer
{
    public class TimerSystemInstaller : BaseInstallerAsSingle<ITimerSystemFacade, TimerSystemFacade>
    {
        [SerializeField] [Header("Systems")]
        private Mode timerSystemMode;

        protected override void InstallSystem(DiContainer subContainer)
        {
            base.InstallSystem(subContainer);

            BindContractAndSubstitutionWithModeAsSingle<ITimerSystem, TimerSystem>(timerSystemMode);
        }
    }
}
