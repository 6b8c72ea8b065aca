/*
 * Holds a server listener that Zenject injects; no method here calls it.
 */
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop
{
    public class PlayFabServerViewInput : MonoBehaviour
    {
        private IPlayFabServerListener playFabServerListener;

        [Inject]
        public void Inject(IPlayFabServerListener playFabServerListener)
        {
            this.playFabServerListener = playFabServerListener;
        }
    }
}
