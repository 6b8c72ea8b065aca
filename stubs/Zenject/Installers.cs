// Stand-in for Zenject's installers: MonoInstaller (a MonoBehaviour), ScriptableObjectInstaller (a
// ScriptableObject) and the plain Installer<T> with its static Install(container). Each exposes the
// container it installs into as Container and does its work in InstallBindings.
using UnityEngine;

namespace Zenject
{
    public interface IInstaller
    {
        void InstallBindings();
    }

    public abstract class InstallerBase : IInstaller
    {
        internal DiContainer container;

        protected DiContainer Container => container;

        public virtual void InstallBindings() { }
    }

    /// <summary>A plain installer: Install builds one (injected from the container) and runs it.</summary>
    public abstract class Installer<TDerived> : InstallerBase where TDerived : Installer<TDerived>
    {
        public static void Install(DiContainer container)
        {
            TDerived installer = container.Instantiate<TDerived>();
            installer.container = container;
            installer.InstallBindings();
        }
    }

    public class MonoInstaller : MonoBehaviour, IInstaller
    {
        internal DiContainer container;

        protected DiContainer Container => container;

        public virtual void InstallBindings() { }
    }

    public class ScriptableObjectInstaller : ScriptableObject, IInstaller
    {
        internal DiContainer container;

        protected DiContainer Container => container;

        public virtual void InstallBindings() { }
    }
}
