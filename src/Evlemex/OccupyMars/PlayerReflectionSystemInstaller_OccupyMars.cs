/*
 * Installs the player reflection system through the generic base installer, with
 * OccupyMarsPlayerReflectionFacade as the facade.
 */
using Evlemex.OpenCoop;
using Evlemex.OpenCoop.Installer;

namespace Evlemex.OccupyMars
{
    public class PlayerReflectionSystemInstaller_OccupyMars : PlayerReflectionSystemInstaller<OccupyMarsPlayerReflectionFacade>
    {

    }
}
