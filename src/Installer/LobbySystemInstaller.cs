/*
 * Inside the lobby facade's sub-container, also binds the lobby system under its contract with a
 * separately chosen mode. Base runs first because it sets subContainer and binds the facade.
 */
using UnityEngine;
using Zenject;
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop;
using Evlemex.OpenCoop.Installer;

namespace Evlemex.OpenCoop.Installer
{
    public class LobbySystemInstaller : BaseInstallerAsSingle<ILobbySystemFacade, LobbySystemFacade>
    {
        [SerializeField, Header("Systems")] 
        private Mode lobbySystemMode;
        protected override void InstallSystem(DiContainer subContainer)
        {
            base.InstallSystem(subContainer);
            BindContractAndSubstitutionWithModeAsSingle<ILobbySystem, LobbySystem>(lobbySystemMode);
        }
    }
}
