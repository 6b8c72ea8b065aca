/*
 * Root installer for LobbyRoot; the body is empty, so all of its bindings come from the generic
 * base.
 */
using Evlemex.OpenCoop.States;

namespace Evlemex.OpenCoop.Installer
{
    public class LobbyRootInstaller : Evlemex.States.BaseRootInstaller<LobbyRoot>
    {
        
    }
}
