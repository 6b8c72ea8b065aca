/*
 * Inside the chat facade's sub-container, also binds the chat system under its contract with a
 * separately chosen mode. Base runs first because it sets subContainer and binds the facade.
 */
using UnityEngine;
using Zenject;
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop;
using Evlemex.OpenCoop.Installer;

namespace Evlemex.OpenCoop.Installer
{
    public class ChatSystemInstaller : BaseInstallerAsSingle<IChatSystemFacade, ChatSystemFacade>
    {
        [SerializeField, Header("Systems")] 
        private Mode chatSystemMode;
        protected override void InstallSystem(DiContainer subContainer)
        {
            base.InstallSystem(subContainer);
            BindContractAndSubstitutionWithModeAsSingle<IChatSystem, ChatSystem>(chatSystemMode);
        }
    }
}
