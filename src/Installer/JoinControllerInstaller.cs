/*
 * Pairs IJoinController with JoinController via BaseInstallerFromResolve; everything comes from
 * the base class.
 */
namespace Evlemex.OpenCoop.Installer
{
    public class JoinControllerInstaller : BaseInstallerFromResolve<IJoinController, JoinController>
    {
    }
}
