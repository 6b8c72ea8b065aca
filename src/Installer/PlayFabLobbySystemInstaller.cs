/*
 * Binds the PlayFab lobby system, its facade, its settings and every search property type straight
 * into this installer's container. The settings asset's value is bound as an instance first. The
 * settings contract is then bound with the FromResolve helper, using a separate mode field.
 */
using UnityEngine;
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop.Installer;
using Evlemex.OpenCoop.PlayFab;

namespace Evlemex.OpenCoop.Installer
{
    public class PlayFabLobbySystemInstaller : BaseMonoBehaviourInstaller
    {
        [SerializeField, Header("Systems")] 
        private Mode playFabSystemMode;
        [SerializeField, Header("Systems")]
        private Mode playFabLoginSystemSettingsMode;
        [SerializeField, Header("Settings")] 
        private PlayFabLobbySystemSettingInstaller playFabLoobbySystemSettingInstaller;
        
        protected override void InstallSystem()
        {
            base.InstallSystem();
            
            // Here subContainer is the installer's own Container, so the settings instance is
            // bound into the scene's container.
            playFabLoobbySystemSettingInstaller.InstallBindingInSubContainer(subContainer);
            
            BindContractAndSubstitutionWithModeAsSingle<IPlayFabLobbySystem, PlayFabLobbySystem>(playFabSystemMode);
            // The lobby system and its facade are both bound with the same mode field.
            BindContractAndSubstitutionWithModeAsSingle<IPlayFabLobbySystemFacade, PlayFabLobbySystemFacade>(playFabSystemMode);
            BindContractAndSubstitutionWithModeFromResolve<IPlayFabLobbySystemSettings, PlayFabLobbySystemSettings>(playFabLoginSystemSettingsMode);
            
            // A convention scan adds one ISearchProperty binding per type deriving from
            // SearchProperty, each as its own single instance. A consumer must inject a list of
            // ISearchProperty to receive all of them.
            Container
                .Bind<ISearchProperty>()
                .To(x => x.AllTypes().DerivingFrom<SearchProperty>())
                .AsSingle();
        }
    }   
}
