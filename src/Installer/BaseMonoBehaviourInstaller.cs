/*
 * Binds systems directly into the installer's own container instead of a sub-container; overrides
 * call base first so subContainer refers to Container.
 */
namespace Evlemex.OpenCoop.Installer
{
    public class BaseMonoBehaviourInstaller : BaseInstallerUtils
    {
        public override void InstallBindings()
        {
            InstallSystem();
        }

        protected virtual void InstallSystem()
        {
            subContainer = Container;   
        }
    }
}
