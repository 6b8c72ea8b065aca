using Evlemex.OpenCoop.Enums;
using NSubstitute;
using Zenject;

namespace Evlemex.OpenCoop.Installer
{
    /// <summary>
    /// Binds a contract into subContainer: Mode.Normal to its concrete class, Mode.Substitute to
    /// an NSubstitute stand-in of the contract.
    /// </summary>
    public abstract class BaseInstallerUtils : MonoInstaller
    {
        /// <summary>
        /// Must be set before any helper below runs. Every helper binds into this container, never
        /// into Container, and a null one throws.
        /// </summary>
        protected DiContainer subContainer;

        protected void BindContractAndSubstitutionWithModeAsSingle<TContract, TConcrete>(Mode mode)
            where TContract : class
            where TConcrete : TContract
        {
            if (mode == Mode.Substitute)
                BindSubstitute<TContract>();
            else
                subContainer.Bind<TContract>().To<TConcrete>().AsSingle();
        }

        /// <summary>
        /// FromResolve takes TConcrete from an existing binding, so TConcrete must already be bound
        /// where subContainer can resolve it.
        /// </summary>
        protected void BindContractAndSubstitutionWithModeFromResolve<TContract, TConcrete>(Mode mode)
            where TContract : class
            where TConcrete : TContract
        {
            if (mode == Mode.Substitute)
                BindSubstitute<TContract>();
            else
                subContainer.Bind<TContract>().To<TConcrete>().FromResolve();
        }

        /// <summary>
        /// In Substitute mode the instance argument is ignored.
        /// </summary>
        protected void BindContractAndSubstitutionWithModeFromInstance<TContract, TConcrete>(Mode mode, TConcrete instance)
            where TContract : class
            where TConcrete : TContract
        {
            if (mode == Mode.Substitute)
                BindSubstitute<TContract>();
            else
                subContainer.Bind<TContract>().FromInstance(instance);
        }

        /// <summary>
        /// A new substitute is made for each bind, and nothing is configured on it.
        /// </summary>
        private void BindSubstitute<TContract>() where TContract : class
        {
            subContainer.Bind<TContract>().FromInstance(Substitute.For<TContract>());
        }
    }
}
