/*
 * Binds ICreateGameController to Views.CreateGameController through BaseInstallerFromResolve; all
 * behaviour comes from that base.
 */
namespace Evlemex.OpenCoop.Installer
{
    public class CreateGameControllerInstaller : BaseInstallerFromResolve<ICreateGameController, Views.CreateGameController>
    {
    }
}
