/*
 * Binds IPlayFabServerController to PlayFabServerController via BaseInstallerFromResolve, adding
 * nothing of its own.
 */
using Evlemex.OpenCoop.PlayFab;

namespace Evlemex.OpenCoop.Installer
{
    public class PlayFabServerControllerInstaller : BaseInstallerFromResolve<IPlayFabServerController, PlayFabServerController>
    {
    }
}
