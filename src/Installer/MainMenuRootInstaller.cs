/*
 * Root installer for MainMenuRoot; the body is empty, so all of its bindings come from the generic
 * base.
 */
using Evlemex.OpenCoop.States;

namespace Evlemex.OpenCoop.Installer
{
    public class MainMenuRootInstaller : Evlemex.States.BaseRootInstaller<MainMenuRoot>
    {
        
    }
}
