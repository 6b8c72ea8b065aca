/*
 * Inside the invitation facade's sub-container, also binds the invitation system under its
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
    public class InvitationSystemInstaller : BaseInstallerAsSingle<IInvitationSystemFacade, InvitationSystemFacade>
    {
        [SerializeField, Header("Systems")] 
        private Mode invitationSystemMode;
        protected override void InstallSystem(DiContainer subContainer)
        {
            base.InstallSystem(subContainer);
            BindContractAndSubstitutionWithModeAsSingle<IInvitationSystem, InvitationSystem>(invitationSystemMode);
        }
    }
}
