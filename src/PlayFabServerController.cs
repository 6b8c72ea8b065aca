/*
 * Drives the PlayFab server side unless the settings select Mirror only. Initialize subscribes to
 * the shutdown, player-connected and player-disconnected signals, shows the server view and starts
 * the server, then configures it one second later in a coroutine. Each connect or disconnect
 * signal edits a local player list and sends the whole list to the server facade. A shutdown
 * signal waits five seconds before shutting the server down. Dispose removes the same three
 * subscriptions and hides the view.
 */
using System.Collections;
using System.Collections.Generic;
using PlayFab.MultiplayerAgent.Model;
using PlayFab;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using Evlemex.Signal;
using Evlemex.OpenCoop.Signal;
using Debug = UnityEngine.Debug;

namespace Evlemex.OpenCoop
{
    public class PlayFabServerController : MonoBehaviour, IPlayFabServerController, IPlayFabServerListener
    {
        /// <summary>
        /// Players are added on connect and removed on disconnect; the full list is what the server
        /// facade receives after each change.
        /// </summary>
        private readonly List<ConnectedPlayer> connectedPlayers = new List<ConnectedPlayer>();

        private PlayFab.IPlayFabServerSystemFacade playFabServerSystemFacade;
        private ISignalSystemFacade signalSystemFacade;

        private IPlayFabServerView playFabServerView;
        private PlayFab.IPlayFabLobbySystemSettings playFabLobbySystemSettings;
        
        [Inject]
        public void Inject(
            PlayFab.IPlayFabServerSystemFacade playFabServerSystemFacade,
            ISignalSystemFacade signalSystemFacade,
            IPlayFabServerView playFabServerView,
            PlayFab.IPlayFabLobbySystemSettings playFabLobbySystemSettings)
        {
            this.playFabServerSystemFacade = playFabServerSystemFacade;
            this.signalSystemFacade = signalSystemFacade;
            this.playFabServerView = playFabServerView;
            this.playFabLobbySystemSettings = playFabLobbySystemSettings;
        }

        public void Initialize()
        {
            if (playFabLobbySystemSettings.OnlyMirror)
            {
                return;
            }

            SubscribeSignals();

            Show();

            playFabServerSystemFacade.StartServer();

            // Configuration is deferred to a coroutine, so it needs this component to stay active
            // for the one-second wait.
            StartCoroutine(SetupServer());
        }

        public void Dispose()
        {
            UnsubscribeSignals();

            Hide();
        }

        private IEnumerator SetupServer()
        {
            yield return new WaitForSeconds(1.0f);

            playFabServerSystemFacade.ConfigureServer();
        }

        private void SubscribeSignals()
        {
            signalSystemFacade.SubscribeSignal<PlayFabServer_ShutdownSignal>(OnServerShutdown);
            signalSystemFacade.SubscribeSignal<PlayFabServer_PlayerConnectedSignal>(OnPlayFabPlayerConnected);
            signalSystemFacade.SubscribeSignal<PlayFabServer_PlayerDisconnectedSignal>(OnPlayFabPlayerDisconnected);
        }

        private void UnsubscribeSignals()
        {
            signalSystemFacade.UnsubscribeSignal<PlayFabServer_ShutdownSignal>(OnServerShutdown);
            signalSystemFacade.UnsubscribeSignal<PlayFabServer_PlayerConnectedSignal>(OnPlayFabPlayerConnected);
            signalSystemFacade.UnsubscribeSignal<PlayFabServer_PlayerDisconnectedSignal>(OnPlayFabPlayerDisconnected);
        }

        private void OnServerShutdown(PlayFabServer_ShutdownSignal playFabServerShutdownSignal)
        {
            StartCoroutine(StartShutdown());
        }

        private void OnPlayFabPlayerConnected(PlayFabServer_PlayerConnectedSignal playFabServerPlayerConnectedSignal)
        {
            connectedPlayers.Add(playFabServerPlayerConnectedSignal.ConnectedPlayer);
            playFabServerSystemFacade.UpdateConnectedPlayers(connectedPlayers);
        }

        private void OnPlayFabPlayerDisconnected(PlayFabServer_PlayerDisconnectedSignal playFabServerPlayerDisconnectedSignal)
        {
            // A player matches when its stored PlayerId equals the string form of the
            // disconnecting player's id.
            ConnectedPlayer player = connectedPlayers.Find(connectedPlayer => connectedPlayer.PlayerId.Equals
            (playFabServerPlayerDisconnectedSignal.ConnectedPlayer.PlayerId.ToString()));

            connectedPlayers.Remove(player);

            playFabServerSystemFacade.UpdateConnectedPlayers(connectedPlayers);
        }

        private IEnumerator StartShutdown()
        {
            // Shutdown runs five seconds after the signal, in a coroutine on this component.
            yield return new WaitForSeconds(5.0f);
            playFabServerSystemFacade.ShutdownServer();
        }

        public void Show()
        {
            playFabServerView.Show();
        }

        public void Hide()
        {
            playFabServerView.Hide();
        }
    }
}
