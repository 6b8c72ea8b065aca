/*
 * Binds ILobbyController to LobbyController through BaseInstallerFromResolve, contributing no code
 * of its own.
 */
namespace Evlemex.OpenCoop.Installer
{
    public class LobbyControllerInstaller : BaseInstallerFromResolve<ILobbyController, LobbyController>
    {
    }
}
