/*
 * Installs the signal system into a Zenject subcontainer through BaseInstallerAsSingle, which
 * exposes ISignalSystemFacade as a single instance. InstallSystem runs the base install first. It
 * then installs the SignalBus in the subcontainer, binds ISignalSystem to SignalSystem in the mode
 * chosen in the inspector, and declares every signal listed below. Zenject rejects firing a signal
 * that is not declared, so any new signal, such as ChatSystem's SendNetworkIdSignal or
 * TimerSystem's TimerUpdatedSignal, needs its line here.
 */
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop.Installer;
using Evlemex.Signal;
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop
{
    public class SignalSystemInstaller : BaseInstallerAsSingle<ISignalSystemFacade, SignalSystemFacade>
    {
        /// <summary>
        /// Chosen in the inspector and passed to the mode-aware binding, where it selects how
        /// ISignalSystem is bound.
        /// </summary>
        [SerializeField]
        [Header("Systems")]
        private Mode signalSystemMode;
        protected override void InstallSystem(DiContainer subContainer)
        {
            base.InstallSystem(subContainer);

            // The SignalBus has to be installed before DeclareSignals runs, because Zenject
            // requires the bus to be present when a signal is declared.
            SignalBusInstaller.Install(subContainer);

            BindContractAndSubstitutionWithModeAsSingle<ISignalSystem, SignalSystem>(signalSystemMode);

            DeclareSignals();
        }

        /// <summary>
        /// Uses the subContainer member of the base installer rather than the InstallSystem
        /// parameter, so it relies on that member holding the same container.
        /// </summary>
        private void DeclareSignals()
        {
            subContainer.DeclareSignal<Signal.OfflineServerFoundSignal>();
            // Carries PlayFab lobby search results from SearchSystem's completion handler.
            subContainer.DeclareSignal<Signal.PlayFabLobby_LobbiesFoundSignal>();
            subContainer.DeclareSignal<Signal.PlayFabLobby_LobbyConnectedSignal>();
            subContainer.DeclareSignal<Signal.PlayFabLobby_LobbyDisconnectedSignal>();

            subContainer.DeclareSignal<Signal.PlayerConnectedToPreGameSignal>();
            subContainer.DeclareSignal<Signal.PlayerDisconnectedFromPreGameSignal>();
            subContainer.DeclareSignal<Signal.PlayerReadyStatusChangedSignal>();

            subContainer.DeclareSignal<Signal.ClientDisconnectedFromEvlemexNetworkRoomManagerSignal>();
            subContainer.DeclareSignal<Signal.ClientConnectedToEvlemexNetworkRoomManagerSignal>();

            subContainer.DeclareSignal<Signal.LobbyPlayersValueChangedSignal>();

            // Fired by TimerSystem: the update signal on each tick, the half-passed signal once,
            // and the end signal when time runs out.
            subContainer.DeclareSignal<Signal.TimerEndSignal>();
            subContainer.DeclareSignal<Signal.TimerUpdatedSignal>();
            subContainer.DeclareSignal<Signal.TimerHalfPassedSignal>();

            // Fired by ChatSystem: the sent signal in OnlyMirror mode, and the received signal for
            // the local echo.
            subContainer.DeclareSignal<Signal.LobbyMessageSentSignal>();
            subContainer.DeclareSignal<Signal.LobbyMessageReceivedSignal>();

            // The only declaration without the Signal. qualifier; it resolves through the using
            // directives.
            subContainer.DeclareSignal<DisconnectedFromPreGameSignal>();

            subContainer.DeclareSignal<Signal.TeamIdBroadcastSignal>();

            subContainer.DeclareSignal<Signal.ChangeChatSignal>();

            subContainer.DeclareSignal<Signal.PlayFabLogin_RequestServerSignal>();
            subContainer.DeclareSignal<Signal.PlayFabLogin_ResultSignal>();

            subContainer.DeclareSignal<Signal.PlayFabServer_PlayerConnectedSignal>();
            subContainer.DeclareSignal<Signal.PlayFabServer_PlayerDisconnectedSignal>();
            subContainer.DeclareSignal<Signal.PlayFabServer_ShutdownSignal>();

            subContainer.DeclareSignal<Signal.ShowFriendsViewSignal>();
            subContainer.DeclareSignal<Signal.FriendsDownloadedSignal>();

            subContainer.DeclareSignal<Signal.LobbyInvitesSignal>();

            subContainer.DeclareSignal<Signal.PlayerPingSignal>();
            subContainer.DeclareSignal<Signal.PlayerControlInteractionIntervalChangeSingal>();
            subContainer.DeclareSignal<Signal.SetPlayerControlSignal>();

            // Fired by ChatSystem once a chat network has been joined.
            subContainer.DeclareSignal<Signal.SendNetworkIdSignal>();
            subContainer.DeclareSignal<Signal.CreateChatNetworkSignal>();
            subContainer.DeclareSignal<Signal.LeaveChatNetworkSignal>();

            subContainer.DeclareSignal<Signal.AllPlayersReadySignal>();
            subContainer.DeclareSignal<Signal.SendWelcomeMessageSignal>();
        }
    }
}
