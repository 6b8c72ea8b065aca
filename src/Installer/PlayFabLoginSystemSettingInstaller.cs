/*
 * Creatable asset holding login settings, which the base's InstallBindingInSubContainer binds into
 * a given container.
 */
using UnityEngine;
using Evlemex.OpenCoop.PlayFab;

namespace Evlemex.OpenCoop.Installer
{
    [CreateAssetMenu(menuName = "Settings/PlayFabLogin/New login settings")]
    public class PlayFabLoginSystemSettingInstaller : BaseSettingsInstaller<PlayFabLoginSystemSettings>
    {
        
    }
}
