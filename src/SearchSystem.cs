/*
 * Searches for lobbies in two ways: offline through network discovery, and online through PlayFab
 * Multiplayer's FindLobbies. The offline path is guarded by searchStarted, so a second start
 * before CancelOfflineSearch does nothing. The online path subscribes handlers to static
 * PlayFabMultiplayer events. Results arrive later in OnLobbyFindLobbiesCompleted, which passes the
 * result list on in PlayFabLobby_LobbiesFoundSignal. Errors are only logged.
 */
using PlayFab.Multiplayer;
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.OpenCoop.PlayFab;
using Evlemex.OpenCoop.Signal;
using Evlemex.Signal;
using System.Collections.Generic;
using UnityEngine;

namespace Evlemex.OpenCoop
{
	public class SearchSystem : ISearchSystem
	{
        private readonly EvlemexNetworkDiscovery networkDiscovery;
        private readonly ISignalSystemFacade signalSystemFacade;
        private readonly IPlayFabLoginSystemSettings playFabLoginSystemSettings;

        /// <summary>
        /// Set when offline discovery starts and cleared only by CancelOfflineSearch. While it is
        /// set, new requests are ignored rather than replacing the current request data.
        /// </summary>
        private bool searchStarted;

        public SearchSystem(EvlemexNetworkDiscovery networkDiscovery, ISignalSystemFacade signalSystemFacade, IPlayFabLoginSystemSettings playFabLoginSystemSettings)
        {
            this.networkDiscovery = networkDiscovery;
            this.signalSystemFacade = signalSystemFacade;
            this.playFabLoginSystemSettings = playFabLoginSystemSettings;
        }

        public void SearchOfflineLobby(BaseEvlemexDiscoveryRequest requestData)
        {
            if (searchStarted)
                return;

            searchStarted = true;
            networkDiscovery.InitializeRequest(requestData);
            networkDiscovery.StartDiscovery();
        }

        /// <summary>
        /// Calls StopDiscovery even when no search is running, then clears the flag so the next
        /// SearchOfflineLobby can start again.
        /// </summary>
        public void CancelOfflineSearch()
        {
            networkDiscovery.StopDiscovery();
            searchStarted = false;
        }

        public void SearchOnlineLobby()
        {
            // The handlers of an earlier search are removed first, so each result fires its signal
            // once. Use RepeatSearch to query again.
            CancelOnlineSearch();
            PlayFabMultiplayer.OnError += OnError;
            PlayFabMultiplayer.OnLobbyFindLobbiesCompleted += OnLobbyFindLobbiesCompleted;
            // Reads the authentication context from the login settings at call time and searches
            // with a default-constructed LobbySearchConfiguration.
            PlayFabMultiplayer.FindLobbies(playFabLoginSystemSettings.PlayFabAuthenticationContext, new LobbySearchConfiguration());
        }

        private void OnLobbyFindLobbiesCompleted(IList<LobbySearchResult> searchResults, PFEntityKey searchingEntity, int result)
        {
            Debug.Log("Found: " + searchResults.Count + " lobbies.");
            // The result code is not inspected, so the signal fires on every completion, including
            // when the list is empty.
            signalSystemFacade.FireSignal<PlayFabLobby_LobbiesFoundSignal>(new PlayFabLobby_LobbiesFoundSignal(searchResults));
        }

        private void OnError(PlayFabMultiplayerErrorArgs args)
        {
            Debug.Log("Didn't find any lobbies or there was an error! Check more..." + args);
        }

        /// <summary>
        /// Queries again without touching the handlers, so results reach the signal only while
        /// SearchOnlineLobby's subscriptions are still in place.
        /// </summary>
        public void RepeatSearch()
        {
            PlayFabMultiplayer.FindLobbies(playFabLoginSystemSettings.PlayFabAuthenticationContext, new LobbySearchConfiguration());
        }

        /// <summary>
        /// Removing a handler that was never added has no effect on a C# event, so this can run
        /// before any search has been made.
        /// </summary>
        public void CancelOnlineSearch()
        {
            PlayFabMultiplayer.OnError -= OnError;
            PlayFabMultiplayer.OnLobbyFindLobbiesCompleted -= OnLobbyFindLobbiesCompleted;
        }
    }
}
