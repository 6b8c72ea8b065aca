/*
 * Runs LAN discovery on top of Mirror's NetworkDiscoveryBase. A server answers broadcast requests
 * with one shared response object. A client filters incoming responses by join level and announces
 * each accepted one as an OfflineServerFoundSignal. InitializeResponse (server side) and
 * InitializeRequest (client side) must run after Inject, because both subscribe through the
 * injected facade. Signals then keep the player count and the search filters current, and
 * UnsubscribeSignals removes both subscriptions.
 */
using System;
using System.Net;
using kcp2k;
using Mirror;
using Mirror.Discovery;
using Evlemex.OpenCoop.Signal;
using Evlemex.Signal;
using Evlemex.UI;
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop.MirrorAsset
{
    
    public class EvlemexNetworkDiscovery : NetworkDiscoveryBase<BaseEvlemexDiscoveryRequest, BaseEvlemexDiscoveryResponse>
    {
        [SerializeField] private BaseEvlemexDiscoveryRequest discoveryRequest;
        [SerializeField] private BaseEvlemexDiscoveryResponse discoveryResponse;
        private ISignalSystemFacade signalSystemFacade;

        [Inject]
        public void Inject(ISignalSystemFacade signalSystemFacade)
        {
            this.signalSystemFacade = signalSystemFacade;
        }

        internal void InitializeResponse(BaseEvlemexDiscoveryResponse baseEvlemexDiscoveryResponse)
        {
            discoveryResponse = baseEvlemexDiscoveryResponse;
            // The id is drawn once here and then sent unchanged with every answer until the next
            // InitializeResponse.
            discoveryResponse.serverId = RandomLong();
            signalSystemFacade.SubscribeSignal<LobbyPlayersValueChangedSignal>(OnLobbyPlayersValueChanged);
        }

        internal void InitializeRequest(BaseEvlemexDiscoveryRequest baseEvlemexDiscoveryRequest)
        {
            discoveryRequest = baseEvlemexDiscoveryRequest;
            discoveryRequest.GenerateDefaultSearchFilters();
            // Search filters start at their defaults and are broadened once the timer signal
            // reports that half the time has passed.
            signalSystemFacade.SubscribeSignal<TimerHalfPassedSignal>(OnTimerHalfPassed);
        }

        private void OnLobbyPlayersValueChanged(LobbyPlayersValueChangedSignal lobbyPlayersValueChangedSignal)
        {
            discoveryResponse.CurrentPlayers = lobbyPlayersValueChangedSignal.Value;
        }
        
        private void OnTimerHalfPassed()
        {
            discoveryRequest.GenerateBroadenednSearchFilters();
        }

        protected override void ProcessClientRequest(BaseEvlemexDiscoveryRequest request, IPEndPoint endpoint)
        {
            base.ProcessClientRequest(request, endpoint);
        }

        protected override BaseEvlemexDiscoveryResponse ProcessRequest(BaseEvlemexDiscoveryRequest request, IPEndPoint endpoint)
        {
            // The same response object is returned for every request. Only the transport URI is
            // refreshed here; CurrentPlayers is kept current separately by the lobby signal.
            discoveryResponse.uri = transport.ServerUri();
            
            return discoveryResponse;
        }
        
        internal void UnsubscribeSignals()
        {
            signalSystemFacade.UnsubscribeSignal<LobbyPlayersValueChangedSignal>(OnLobbyPlayersValueChanged);
            signalSystemFacade.UnsubscribeSignal<TimerHalfPassedSignal>(OnTimerHalfPassed);
        }

        protected override BaseEvlemexDiscoveryRequest GetRequest() 
        {
            return discoveryRequest;
        }

        protected override void ProcessResponse(BaseEvlemexDiscoveryResponse response, IPEndPoint endpoint)
        {
            response.EndPoint = endpoint;

            // The host in the reported URI is replaced with the address the reply actually came
            // from, keeping the scheme and port. The client then holds a URI pointing at the
            // sender rather than at whatever host name the server reported.
            var uriBuilder = new UriBuilder(response.uri);
            uriBuilder.Host = response.EndPoint.Address.ToString();
            response.uri = uriBuilder.Uri;

            // Responses whose minimum join level fails the request's check are dropped here, and
            // no signal is fired for them.
            if (discoveryRequest.CheckMinimumJoinLevel(response.MinJoinLevel))
            {
                Debug.Log($"Found server with min: {response.MinJoinLevel}. Players level is: {discoveryRequest.PlayerLevel}. Minimum level is: {discoveryRequest.PlayerDefaultLow}");
            }
            else
            {
                return;
            }
            
            signalSystemFacade.FireSignal(new OfflineServerFoundSignal(response));
        }
    }
}
