/*
 * Inside the create-game facade's sub-container, also binds the create-game system under its
 * contract with its own inspector-chosen mode. Base must run first because it sets subContainer
 * and binds the facade.
 */
using UnityEngine;
using Zenject;
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop;
using Evlemex.OpenCoop.Installer;

namespace Evlemex.OpenCoop.Installer
{
    public class CreateGameSystemInstaller : BaseInstallerAsSingle<ICreateGameSystemFacade, CreateGameSystemFacade>
    {
        [SerializeField, Header("Systems")] 
        private Mode createGameSystemMode;

        protected override void InstallSystem(DiContainer subContainer)
        {
            base.InstallSystem(subContainer);
            BindContractAndSubstitutionWithModeAsSingle<ICreateGameSystem, CreateGameSystem>(createGameSystemMode);
        }
    }
}
