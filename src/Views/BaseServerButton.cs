/*
 * List entry for a server found by local network discovery. Initialize shows the host address and
 * player count, and shows the password panel when the response's auth message asks for a password.
 * OnJoinButton passes the typed password to the authenticator, points the room manager at the
 * server's address and starts a Mirror client. The connect and disconnect signals are subscribed
 * only for the length of that attempt. A disconnect shows the message carried by the signal and
 * allows another try.
 */
using TMPro;
using Mirror;
using Evlemex.OpenCoop.MirrorAsset;
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop.Views
{
    public class BaseServerButton : MonoBehaviour
    {
        [SerializeField] private TMP_Text hostAdress;
        [SerializeField] private GameObject passwordParent;
        [SerializeField] private TMP_InputField password;
        [SerializeField] private TMP_Text wrongPasswordText;
        [SerializeField] private TMP_Text playersCount;

        private BaseEvlemexDiscoveryResponse serverResponse;
        protected BaseEvlemexDiscoveryRequest baseEvlemexDiscoveryRequest;
        private EvlemexNetworkRoomManager networkRoomManager;
        private EvlemexNetworkAuthenticator networkAuthenticator;
        private Evlemex.States.IRoot rootFacade;
        private Evlemex.Signal.ISignalSystemFacade signalSystemFacade;

        /// <summary>
        /// Set by a join press; only a disconnect clears it, so after a successful connect the
        /// button stays locked.
        /// </summary>
        private bool clicked;
        
        [Inject]
        public void Inject(
            EvlemexNetworkRoomManager networkRoomManager,
            Evlemex.States.IRoot rootFacade, 
            Evlemex.Signal.ISignalSystemFacade signalSystemFacade,
            EvlemexNetworkAuthenticator networkAuthenticator
        )
        {
            this.networkRoomManager = networkRoomManager;
            this.rootFacade = rootFacade;
            this.signalSystemFacade = signalSystemFacade;
            this.networkAuthenticator = networkAuthenticator;
        }

        public virtual void Initialize(BaseEvlemexDiscoveryResponse serverResponse)
        {
            this.serverResponse = serverResponse;
            // Only the IP address of the endpoint is shown; the port is not.
            hostAdress.text = $"{serverResponse.EndPoint.Address}";
            
            // Both branches set the panel, so a button reused for another server never keeps the
            // previous panel state.
            if (serverResponse.authRequestMessage.usePassword)
            {
                passwordParent.SetActive(true);
            }
            else
            {
                passwordParent.SetActive(false);
            }
            
            // Hides any message left by an earlier failed attempt.
            wrongPasswordText.gameObject.SetActive(false);

            playersCount.text = serverResponse.CurrentPlayers.ToString();
        }

        public void OnJoinButton()
        {
            if (clicked) return;
            clicked = true;
            
            // Subscribing before StartClient means signals raised while the client connects are
            // caught.
            SubscribeSignals();
            
            // The typed text is passed even when the password panel is hidden. The password and
            // address are set before StartClient, so they are in place when the connection begins.
            networkAuthenticator.SetPassword(password.text);
            networkRoomManager.networkAddress = serverResponse.EndPoint.Address.ToString();
            networkRoomManager.StartClient();
        }

        public virtual void Deinitialize()
        {
            // Clears only the address label; other labels keep their values until the next
            // Initialize.
            hostAdress.text = "";
            UnsubscribeSignals();
            Debug.Log($"ServerButton::Deinitialize");
        }

        /// <summary>
        /// Refreshes only the player count; the password panel and address keep the state set by
        /// Initialize.
        /// </summary>
        public void RefeshButton(BaseEvlemexDiscoveryResponse serverResponse)
        {
            playersCount.text = serverResponse.CurrentPlayers.ToString();
        }

        private void SubscribeSignals()
        {
            signalSystemFacade.SubscribeSignal<Signal.ClientConnectedToEvlemexNetworkRoomManagerSignal>(OnClientConnected);
            signalSystemFacade.SubscribeSignal<Signal.ClientDisconnectedFromEvlemexNetworkRoomManagerSignal>(OnClientDisconnected);
        }
        
        private void UnsubscribeSignals()
        {
            signalSystemFacade.UnsubscribeSignal<Signal.ClientConnectedToEvlemexNetworkRoomManagerSignal>(OnClientConnected);
            signalSystemFacade.UnsubscribeSignal<Signal.ClientDisconnectedFromEvlemexNetworkRoomManagerSignal>(OnClientDisconnected);
        }

        /// <summary>
        /// Only unsubscribes, and clicked stays true.
        /// </summary>
        private void OnClientConnected()
        {
            UnsubscribeSignals();
        }

        private void OnClientDisconnected(Signal.ClientDisconnectedFromEvlemexNetworkRoomManagerSignal signal)
        {
            // Any disconnect during the attempt shows the message from the auth response, whether
            // or not it concerns the password.
            wrongPasswordText.text = signal.AuthResponseMessage.message;
            wrongPasswordText.gameObject.SetActive(true);
            UnsubscribeSignals();
            clicked = false;
        }
    }
}
