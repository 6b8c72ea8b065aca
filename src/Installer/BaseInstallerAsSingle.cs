/*
 * Binds the facade contract in the parent container as one shared instance resolved from a
 * sub-container. InstallSystem fills that sub-container by binding the concrete facade under the
 * contract, using the inspector-set mode. Subclasses override InstallSystem and call base first,
 * so subContainer is set before they bind their own systems.
 */
using Zenject;

namespace Evlemex.OpenCoop.Installer
{
    public class BaseInstallerAsSingle<TContractFacade, TConcreteFacade> : BaseInstallerUtils
        where TContractFacade : class
        where TConcreteFacade : TContractFacade
    {
        [UnityEngine.SerializeField, UnityEngine.Header("Facade")] 
        protected Enums.Mode mode;
        
        public override void InstallBindings()
        {
            Container
                .Bind<TContractFacade>()
                .FromSubContainerResolve()
                .ByMethod(InstallSystem)
                .AsSingle();
        }

        protected virtual void InstallSystem(DiContainer subContainer)
        {
            this.subContainer = subContainer;
            BindContractAndSubstitutionWithModeAsSingle<TContractFacade, TConcreteFacade>(mode);
        }
    }
}
