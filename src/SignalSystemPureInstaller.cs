/*
 * Binds ISignalSystemFacade from a subcontainer that InstallSystem builds. Inside it, a SignalBus
 * is installed, the facade and SignalSystem are bound as single instances, and the analysis, scene
 * stack and searching signals are declared. Only the facade is bound in the outer container.
 */
using Evlemex.OpenCoop.Signal;
using Evlemex.Signal;
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop
{
    public class SignalSystemPureInstaller : Zenject.Installer<SignalSystemPureInstaller>
    {
        private DiContainer subContainer;
        public override void InstallBindings()
        {
            // Bind Subcontainer
            Container.Bind<ISignalSystemFacade>().FromSubContainerResolve()
                .ByMethod(InstallSystem)
                .AsSingle();
        }

        private void InstallSystem(DiContainer subContainer)
        {
            // Stored in the field so DeclareSignals can reach the same container that the ByMethod
            // callback receives.
            this.subContainer = subContainer;

            SignalBusInstaller.Install(subContainer);

            subContainer.Bind<ISignalSystemFacade>().To<SignalSystemFacade>().AsSingle();
            subContainer.Bind<ISignalSystem>().To<SignalSystem>().AsSingle();

            DeclareSignals();
        }

        private void DeclareSignals()
        {
            subContainer.DeclareSignal<AnalysisFinishSignal>();

            subContainer.DeclareSignal<SceneStackInitializedSignal>();
            subContainer.DeclareSignal<SceneStackOnSceneLoadedSignal>();

            subContainer.DeclareSignal<SearchingFinishSignal>();
        }
    }

}
