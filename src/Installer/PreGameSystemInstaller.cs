/*
 * Extends the base facade binding by also binding IPreGameSystem to PreGameSystem as a single,
 * under the Inspector-chosen preGameSystemMode.
 */
using Evlemex.OpenCoop.Enums;
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop.Installer
{
    public class PreGameSystemInstaller : BaseInstallerAsSingle<IPreGameSystemFacade, PreGameSystemFacade>
    {
        [SerializeField] [Header("Systems")]
        private Mode preGameSystemMode;

        protected override void InstallSystem(DiContainer subContainer)
        {
            base.InstallSystem(subContainer);

            BindContractAndSubstitutionWithModeAsSingle<IPreGameSystem, PreGameSystem>(preGameSystemMode);
        }
    }
}
