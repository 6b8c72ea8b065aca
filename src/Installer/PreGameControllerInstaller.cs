/*
 * Pairs IPreGameController with PreGameController through BaseInstallerFromResolve; the class body
 * is empty.
 */
namespace Evlemex.OpenCoop.Installer
{
    public class PreGameControllerInstaller : BaseInstallerFromResolve<IPreGameController, PreGameController>
    {
    }
}
