/*
 * Binds IMainMenuController to MainMenuController via BaseInstallerFromResolve; the class body is
 * empty.
 */
namespace Evlemex.OpenCoop.Installer
{
    public class MainMenuControllerInstaller : BaseInstallerFromResolve<IMainMenuController, MainMenuController>
    {
    }
}
