/*
 * Installs the PlayFab login stack into the sub-container. The Inspector-linked settings installer
 * adds its bindings first. Then the login system and its facade are bound as singles, and the
 * settings contract is bound from resolve.
 */
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop.PlayFab;
using UnityEngine;

namespace Evlemex.OpenCoop.Installer
{
    public class PlayFabLoginSystemInstaller : BaseMonoBehaviourInstaller
    {
        [SerializeField] [Header("Systems")]
        private Mode playFabSystemMode;

        [SerializeField] [Header("Systems")]
        private Mode playFabLobbySystemSettingsMode;
        
        [SerializeField] [Header("Settings")]
        private PlayFabLoginSystemSettingInstaller playFabLoginSystemSettingInstaller;
        
        protected override void InstallSystem()
        {
            base.InstallSystem();
            
            playFabLoginSystemSettingInstaller.InstallBindingInSubContainer(subContainer);

            // System and facade share playFabSystemMode, so one Inspector choice governs both
            // bindings.
            BindContractAndSubstitutionWithModeAsSingle<IPlayFabLoginSystem, PlayFabLoginSystem>(playFabSystemMode);
            BindContractAndSubstitutionWithModeAsSingle<IPlayFabLoginSystemFacade, PlayFabLoginSystemFacade>(playFabSystemMode);

            // Uses the separately set playFabLobbySystemSettingsMode, not playFabSystemMode.
            BindContractAndSubstitutionWithModeFromResolve<IPlayFabLoginSystemSettings, PlayFabLoginSystemSettings>(
                playFabLobbySystemSettingsMode);
        }
    }
}
