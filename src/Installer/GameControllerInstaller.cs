/*
 * Pairs IGameController with GameController through BaseInstallerFromResolve; the class body is
 * empty.
 */
namespace Evlemex.OpenCoop.Installer
{
    public class GameControllerInstaller : BaseInstallerFromResolve<IGameController, GameController>
    {
    }
}
