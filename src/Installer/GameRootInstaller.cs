/*
 * Root installer for GameRoot; the body is empty, so all of its bindings come from the generic
 * base.
 */
using Evlemex.OpenCoop.States;

namespace Evlemex.OpenCoop.Installer
{
    public class GameRootInstaller : Evlemex.States.BaseRootInstaller<GameRoot>
    {
        
    }
}
