/*
 * Forwards the join screen's Back and Join clicks to the injected IJoinListener and does nothing
 * while none has been injected.
 */
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop
{
    public class JoinViewInput : MonoBehaviour
    {
        private IJoinListener joinListener;

        [Inject]
        public void Inject(IJoinListener joinGameListener)
        {
            joinListener = joinGameListener;
        }

        public void OnBackButton()
        {
            joinListener?.OnBackButton();
        }

        public void OnJoinButton()
        {
            joinListener?.OnJoinButton();
        }
    }
}
