/*
 * Single-facade installer for the PlayFab data facade. It also binds the PlayFab data system in
 * the sub-container with its own mode, and replaces the base binding so the facade is created
 * eagerly.
 */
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

        // Resolved at start, so PlayFabDataSystem's login subscription is live before any login.
        public override void InstallBindings()
        {
            // Same binding as the base apart from NonLazy. NonLazy makes Zenject resolve the
            // facade, and so build its sub-container, while the container initializes instead of
            // on first injection.
            Container.Bind<IPlayFabDataSystemFacade>().FromSubContainerResolve().ByMethod(InstallSystem).AsSingle().NonLazy();
        }

        protected override void InstallSystem(DiContainer subContainer)
        {
            base.InstallSystem(subContainer);
            BindContractAndSubstitutionWithModeAsSingle<IPlayFabDataSystem, PlayFabDataSystem>(playFabDataMode);
        }
    }
}
