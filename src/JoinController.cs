/*
 * Controls the join screen. The Join button shows a progress panel and asks the join system to
 * connect to the address typed in the view. Initialize hides both status panels, subscribes to the
 * room manager's connect and disconnect signals and shows the view; Dispose removes the
 * subscriptions and hides the panels and the view. A disconnect recreates the join state, shows a
 * failure panel and starts a timer whose end signal hides that panel again.
 */
using Evlemex.OpenCoop.Signal;
using Evlemex.OpenCoop.States;
using Evlemex.Signal;
using Evlemex.States;
using Evlemex.UI;
using Zenject;

namespace Evlemex.OpenCoop
{
    public class JoinController : UnityEngine.MonoBehaviour, IJoinController, IJoinListener, IView
    {
        private IJoinView joinView;
        private IJoinSystemFacade joinSystemFacade;
        private IRoot rootFacade;
        private ISignalSystemFacade signalSystemFacade;
        private ITimerSystemFacade timerSystemFacade;

        #region Installing
        [Inject]
        public void Inject(IJoinView joinView,
            IJoinSystemFacade joinSystemFacade,
            IRoot rootFacade,
            ISignalSystemFacade signalSystemFacade,
            ITimerSystemFacade timerSystemFacade)
        {
            this.joinView = joinView;
            this.joinSystemFacade = joinSystemFacade;
            this.rootFacade = rootFacade;
            this.signalSystemFacade = signalSystemFacade;
            this.timerSystemFacade = timerSystemFacade;
        }

        public void Initialize()
        {
            // Both status panels start hidden so the state of a previous attempt is not shown.
            joinView.SetConnectiolFailedPanel(false);
            joinView.SetConnectiolProgressPanel(false);
            signalSystemFacade.SubscribeSignal<ClientDisconnectedFromEvlemexNetworkRoomManagerSignal>(OnClientDisconnected);
            signalSystemFacade.SubscribeSignal<ClientConnectedToEvlemexNetworkRoomManagerSignal>(OnClientConnected);
            Show();
        }

        public void Dispose()
        {
            signalSystemFacade.UnsubscribeSignal<ClientDisconnectedFromEvlemexNetworkRoomManagerSignal>(OnClientDisconnected);
            signalSystemFacade.UnsubscribeSignal<ClientConnectedToEvlemexNetworkRoomManagerSignal>(OnClientConnected);
            joinView.SetConnectiolFailedPanel(false);
            joinView.SetConnectiolProgressPanel(false);
            Hide();
        }
        #endregion 

        #region Controller
        public void Show()
        {
            joinView.Show();
        }

        public void Hide()
        {
            joinView.Hide();
        }
        #endregion

        #region Input
        public void OnJoinButton()
        {
            joinView.SetConnectiolProgressPanel(true);
            joinSystemFacade.JoinLobby(joinView.GetIpAdress());
        }

        private void OnClientConnected()
        {
        }

        private void OnClientDisconnected()
        {
            // The TimerEndSignal handler is subscribed before the timer of 3 starts, so the
            // timer's end cannot be missed.
            rootFacade.CreateNewState<JoinStateFactory>();
            signalSystemFacade.SubscribeSignal<TimerEndSignal>(OnTimerEnded);
            timerSystemFacade.InitializeTimer(3);
            joinView.SetConnectiolFailedPanel(true);
        }

        public void OnBackButton()
        {
            rootFacade.CreateNewState<MainMenuStateFactory>();
        }

        private void OnTimerEnded()
        {
            // Unsubscribing here makes the handler fire once, so each disconnect arms it once.
            joinView.SetConnectiolFailedPanel(false);
            signalSystemFacade.UnsubscribeSignal<TimerEndSignal>(OnTimerEnded);
        }
        #endregion
    }
}
