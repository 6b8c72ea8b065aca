/*
 * Receives the game screen's IGameListener through Zenject injection and stores it.
 */
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop
{
    public class GameViewInput : MonoBehaviour
    {
        private IGameListener gameListener;

        [Inject]
        public void Inject(IGameListener gameListener)
        {
            this.gameListener = gameListener;
        }
    }
}
