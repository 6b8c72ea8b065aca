/*
 * Binds IFriendsController to FriendsController via BaseInstallerFromResolve, adding no members of
 * its own.
 */
namespace Evlemex.OpenCoop.Installer
{
    public class FriendsControllerInstaller : BaseInstallerFromResolve<IFriendsController, FriendsController>
    {
    }
}
