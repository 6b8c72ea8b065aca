/*
 * Runs the base installer for the search facade, then binds ISearchSystem to PreGameSystem's
 * counterpart SearchSystem as a single using searchSystemMode.
 */
using Evlemex.OpenCoop.Enums;
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop.Installer
{
    public class SearchSystemInstaller : BaseInstallerAsSingle<ISearchSystemFacade, SearchSystemFacade>
    {
        [SerializeField] [Header("Systems")]
        private Mode searchSystemMode;

        protected override void InstallSystem(DiContainer subContainer)
        {
            base.InstallSystem(subContainer);

            BindContractAndSubstitutionWithModeAsSingle<ISearchSystem, SearchSystem>(searchSystemMode);
        }
    }
}
