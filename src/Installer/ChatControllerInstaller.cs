/*
 * Binds IChatController to Views.ChatController through BaseInstallerFromResolve, adding nothing
 * of its own.
 */
namespace Evlemex.OpenCoop.Installer
{
    public class ChatControllerInstaller : BaseInstallerFromResolve<IChatController, Views.ChatController>
    {
    }
}
