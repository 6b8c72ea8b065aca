/*
 * A Zenject MonoInstaller whose InstallBindings is empty, so it registers nothing.
 */
using Zenject;

namespace Evlemex.OpenCoop.Installer
{
    public class PlayFabInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
        }
    }
}
