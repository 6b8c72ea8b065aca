/*
 * Creatable asset holding lobby settings, which the base's InstallBindingInSubContainer binds into
 * a given container.
 */
using UnityEngine;
using Evlemex.OpenCoop.PlayFab;

namespace Evlemex.OpenCoop.Installer
{
    [CreateAssetMenu(menuName = "Settings/PlayFabLogin/New lobby settings")]
    public class PlayFabLobbySystemSettingInstaller : BaseSettingsInstaller<PlayFabLobbySystemSettings>
    {
        
    }
}
