/*
 * Forwards Start and Back button clicks to the injected listener, and does nothing while no
 * listener has been injected.
 */
using Zenject;

namespace Evlemex.OpenCoop
{
    public class PreGameViewInput : UnityEngine.MonoBehaviour
    {
        private IPreGameListener preGameListener;


        [Inject]
        public void Inject(IPreGameListener preGameListener)
        {
            this.preGameListener = preGameListener;
        }
        
        public void OnStartGameButton()
        {
            preGameListener?.OnStartGameButton();
        }

        public void OnBackButton()
        {
            preGameListener?.OnBackButton();
        }
    }
}
