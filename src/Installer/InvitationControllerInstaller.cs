/*
 * Binds IInvitationController to InvitationController using BaseInstallerFromResolve, with no
 * added members.
 */
namespace Evlemex.OpenCoop.Installer
{
    public class InvitationControllerInstaller : BaseInstallerFromResolve<IInvitationController, InvitationController>
    {
    }
}
