/*
 * Forwards the invitation panel's Accept and Decline clicks to the injected IInvitationListener.
 * Before injection, the null-conditional calls do nothing.
 */
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop
{
    public class InvitationViewInput : MonoBehaviour
    {
        private IInvitationListener invitationListener;

        [Inject]
        public void Inject(IInvitationListener invitationListener)
        {
            this.invitationListener = invitationListener;
        }

        public void OnAcceptClick()
        {
            invitationListener?.OnAcceptClick();
        }

        public void OnDeclineClick()
        {
            invitationListener?.OnDeclineClick();
        }
    }
}
