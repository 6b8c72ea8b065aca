/*
 * Sets up the in-game scene. Initialize subscribes to the client-disconnected signal, locks the
 * cursor and starts a coroutine that initializes the PlayFab game system two seconds later. When
 * the client disconnects from the room manager, it loads the room manager's offline scene in
 * single mode. Deinitialize removes the signal subscription.
 */
using Mirror;
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.OpenCoop.PlayFab;
using Evlemex.OpenCoop.Signal;
using Evlemex.Signal;
using Evlemex.States;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Evlemex.OpenCoop
{
    public class GameController : MonoBehaviour, IGameController, IGameListener
    {
        private IGameView gameView;
        private IGameSystemFacade gameSystemFacade;
        private IPlayFabGameSystemFacade playFabGameSystemFacade;

        private ISignalSystemFacade signalSystemFacade;
        private IRoot rootFacade;

        private EvlemexNetworkRoomManager evlemexNetworkRoomManager;

        #region Installing
        [Inject]
        public void Inject(IGameView gameView,
            IGameSystemFacade gameSystemFacade,
            IPlayFabGameSystemFacade playFabGameSystemFacade,
            ISignalSystemFacade signalSystemFacade,
            IRoot rootFacade,
            EvlemexNetworkRoomManager evlemexNetworkRoomManager)
        {
            this.gameView = gameView;
            this.gameSystemFacade = gameSystemFacade;
            this.playFabGameSystemFacade = playFabGameSystemFacade;
            this.signalSystemFacade = signalSystemFacade;
            this.rootFacade = rootFacade;
            this.evlemexNetworkRoomManager = evlemexNetworkRoomManager;
        }

        public void Initialize()
        {
            SubscribeSignals();
            // The coroutine yields before doing anything, so the cursor lock below takes effect
            // well before the PlayFab initialization.
            StartCoroutine(ServerDelayCoroutine());

            Cursor.lockState = CursorLockMode.Locked;
        }

        public void Deinitialize()
        {
            UnsubscribeSignals();
        }
        #endregion

        private IEnumerator ServerDelayCoroutine()
        {
            // We need to wait before Server for Clients will be set
            yield return new WaitForSeconds(2);
            // This line is reached only if the object is still active after the wait, because
            // Unity stops coroutines when their MonoBehaviour is disabled or destroyed.
            playFabGameSystemFacade.Initialize();
        }

        #region SignalsMethods
        private void SubscribeSignals()
        {
            signalSystemFacade.SubscribeSignal<ClientDisconnectedFromEvlemexNetworkRoomManagerSignal>(OnClientDisconnectedToEvlemexNetworkRoomManager);
        }

        private void UnsubscribeSignals()
        {
            signalSystemFacade.UnsubscribeSignal<ClientDisconnectedFromEvlemexNetworkRoomManagerSignal>(OnClientDisconnectedToEvlemexNetworkRoomManager);
        }

        private void OnClientDisconnectedToEvlemexNetworkRoomManager()
        {
            Debug.Log("GameController OfflineScene");
            // Single mode unloads the current scenes. The operation is stored in Mirror's static
            // NetworkManager.loadingSceneAsync, which Mirror uses to track a scene load in
            // progress.
            NetworkManager.loadingSceneAsync = SceneManager.LoadSceneAsync(evlemexNetworkRoomManager.offlineScene, LoadSceneMode.Single);
        }
        #endregion
    }
}
