/*
 * Binds the invitation listener contract to InvitationController by resolve and the view contract
 * to the serialized InvitationView, both under the inspector-chosen viewMode.
 */
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop.Installer;
using UnityEngine;

namespace Evlemex.OpenCoop.Views
{
    public class InvitationViewInstaller : BaseMonoBehaviourInstaller
    {
        [SerializeField]
        private InvitationView invitationView;

        [SerializeField, Header("Views")]
        protected Mode viewMode;

        protected override void InstallSystem()
        {
            base.InstallSystem();

            BindContractAndSubstitutionWithModeFromResolve<IInvitationListener, InvitationController>(viewMode);
            BindContractAndSubstitutionWithModeFromInstance<IInvitationView, InvitationView>(viewMode, invitationView);
        }
    }
}
