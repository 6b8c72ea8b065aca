/*
 * Runs the server-search screen, in one of two modes chosen by OnlyMirror: offline discovery of
 * servers, or online PlayFab lobby search. Pressing a search button starts the search, subscribes
 * the timer signals, starts a countdown of LOBBY_SEARCHING_DURATION and sets searchingActive.
 * Further presses are ignored until DeinitializeTimer clears that flag. Each found server or lobby
 * becomes one pooled button, kept in a dictionary keyed by its id. If the countdown ends,
 * OnTimerEnd has createGameSystemFacade initialize a lobby from the view's response data.
 * Cancelling, finding an offline server or changing a value stops the countdown first.
 */
using System.Collections;
using System.Collections.Generic;
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.OpenCoop.PlayFab;
using Evlemex.OpenCoop.Signal;
using Evlemex.OpenCoop.States;
using Evlemex.OpenCoop.Views;
using Evlemex.Signal;
using Evlemex.States;
using Evlemex.UI;
using UnityEngine;
using Zenject;
using UnityEngine.UI;

namespace Evlemex.OpenCoop
{
	/// <summary>
	/// SearchUIComponent drives this class through ISearchController (Initialize and Dispose).
	/// SearchViewInput forwards button presses to it through ISearchListener.
	/// </summary>
	public class SearchController : MonoBehaviour, ISearchController, ISearchListener, IView
    {
		//  PROPERTIES

		//  FIELDS

		private ISearchView searchView;
		private ISearchSystemFacade searchSystemFacade;
		private ITimerSystemFacade timerSystemFacade;
		private ICreateGameSystemFacade createGameSystemFacade;
		private IRoot rootFacade;
		private ISignalSystemFacade signalSystemFacade;
		private IPlayFabLobbySystemSettings playFabLobbySystemSettings;
		private EvlemexNetworkDiscovery evlemexNetworkDiscovery;
		private ServerButtonPool<BaseServerButton> serverButtonPool;
		private OnlineServerButtonPool<BaseOnlineServerButton> onlineServerButtonPool;
		private EvlemexNetworkRoomManager evlemexNetworkRoomManager;

		/// <summary>
		/// Keyed by the discovery response's serverId, so each server has one button. A repeated
		/// response for the same id refreshes that button instead of spawning a second one.
		/// </summary>
		private readonly Dictionary<long, BaseServerButton> serversDictionary = new Dictionary<long, BaseServerButton>();
		/// <summary>
		/// Keyed by LobbyId. After each lobby search result, OnOnlineServerFound brings it back to
		/// exactly the lobbies in that result.
		/// </summary>
		private readonly Dictionary<string, BaseOnlineServerButton> onlineServersDictionary = new Dictionary<string, BaseOnlineServerButton>();

		/// <summary>
		/// Set true when a search starts and false only in DeinitializeTimer. While it is true,
		/// both search buttons return at once.
		/// </summary>
		private bool searchingActive;
		/// <summary>
		/// The pending repeat-search coroutine, if any. RepeatSearchCoroutine stops it before
		/// starting a new one.
		/// </summary>
		private Coroutine repeatSearchCoroutine;

		//  CONSTRUCTORS

		//  METHODS

		[Inject]
		public void Inject(ISearchView searchView, ISearchSystemFacade searchSystemFacade, IRoot rootFacade, 
						   ISignalSystemFacade signalSystemFacade, ITimerSystemFacade timerSystemFacade, 
						   ICreateGameSystemFacade createGameSystemFacade, EvlemexNetworkDiscovery evlemexNetworkDiscovery, 
						   ServerButtonPool<BaseServerButton> serverButtonPool, OnlineServerButtonPool<BaseOnlineServerButton> onlineServerButtonPool,
						   IPlayFabLobbySystemSettings playFabLobbySystemSettings, EvlemexNetworkRoomManager evlemexNetworkRoomManager)
		{
			// Zenject fills these fields. Every other method uses them, so injection has to happen
			// before Initialize is called.
			this.searchView = searchView;
			this.searchSystemFacade = searchSystemFacade;
			this.rootFacade = rootFacade;
			this.signalSystemFacade = signalSystemFacade;
			this.serverButtonPool = serverButtonPool;
			this.onlineServerButtonPool = onlineServerButtonPool;
			this.timerSystemFacade = timerSystemFacade;
			this.evlemexNetworkDiscovery = evlemexNetworkDiscovery;
			this.createGameSystemFacade = createGameSystemFacade;
			this.playFabLobbySystemSettings = playFabLobbySystemSettings;
			this.evlemexNetworkRoomManager = evlemexNetworkRoomManager;
		}

		public void Initialize() 
		{
			this.Show();

			// Only one of the two found-signals is subscribed. True selects offline discovery and
			// the offline buttons; false selects PlayFab lobbies and the online buttons.
			if (playFabLobbySystemSettings.OnlyMirror)
			{
				this.signalSystemFacade.SubscribeSignal<OfflineServerFoundSignal>(this.OnOfflineServerFound);

				this.searchView.ShowOfflineButtons();
			}
			else
			{
				signalSystemFacade.SubscribeSignal<PlayFabLobby_LobbiesFoundSignal>(this.OnOnlineServerFound);

				this.searchView.ShowOnlineButtons();
			}
		}

		public void Dispose() 
        {
			// Both handlers are unsubscribed, because Initialize may have subscribed either one.
			this.signalSystemFacade.UnsubscribeSignal<OfflineServerFoundSignal>(this.OnOfflineServerFound);
			this.signalSystemFacade.UnsubscribeSignal<PlayFabLobby_LobbiesFoundSignal>(this.OnOnlineServerFound);

			// Cancelling both searches clears the offline buttons, stops the countdown and stops
			// the repeat coroutine, whichever mode was active.
			this.OnCancelOfflineSearchButton();
			this.OnCancelOnlineSearchButton();

			this.Hide();
        }

		public void Show() 
		{
			this.searchView.Show();
		}

		public void Hide() 
		{
			this.searchView.Hide();
		}

		public void OnCancelAutoCreateButton() 
		{
			// Only stops the countdown, so the lobby is not created when the timer would have
			// ended. It also clears searchingActive, which lets a new search start.
			this.DeinitializeTimer();
		}

		public void OnValueChanged() 
		{
			// Any value change in the view stops the countdown and re-enables searching, in the
			// same way as the cancel button.
			this.DeinitializeTimer();
		}

		public void OnSearchOfflineButton()
		{
			if (searchingActive)
			{
				return;
			}

			// The timer handlers are subscribed before the countdown is started, so its updates
			// and its end reach this controller.
			this.SubscribeTimerSignals();

			// The view supplies the request data at the moment of the press; later changes in the
			// view do not alter the search already running.
			this.searchSystemFacade.SearchRoom(searchView.GetRequestData());
			this.timerSystemFacade.InitializeTimer(Keys.Keys.DiscoveryValues.LOBBY_SEARCHING_DURATION);

			this.searchView.SetServersPanel(true);
			this.searchView.SetTimerParentPanel(true);

			this.searchingActive = true;
		}

		public void OnCancelOfflineSearchButton()
		{
			this.searchSystemFacade.CancelSearch();
			this.searchView.SetServersPanel(false);

			this.DeinitializeTimer();

			// The pool and the dictionary are cleared together so that no dictionary entry points
			// at a button that is gone.
			this.serverButtonPool.Clear();
			this.serversDictionary.Clear();
		}

		public void OnBackOfflineButton()
		{
			// Clears the buttons but does not cancel the search or the timer before switching to
			// the main menu state.
			this.serverButtonPool.Clear();
			this.serversDictionary.Clear();

			this.rootFacade.CreateNewState<MainMenuStateFactory>();
		}

		private void OnOfflineServerFound(OfflineServerFoundSignal serverFoundSignal) 
		{
			// Example: two responses with serverId 7 give one button, spawned for the first
			// response and refreshed for the second.
			if (this.serversDictionary.TryGetValue(serverFoundSignal.ServerResponse.serverId, out BaseServerButton displayedServerButton))
            {
				displayedServerButton.RefeshButton(serverFoundSignal.ServerResponse);
            }
			else
            {
				this.serversDictionary.Add(serverFoundSignal.ServerResponse.serverId, this.serverButtonPool.Spawn(serverFoundSignal.ServerResponse));
			}

			// Any offline response, new or repeated, stops the countdown, unsubscribes the
			// discovery signals and clears searchingActive.
			this.DeinitializeTimer();
		}

		public void OnSearchOnlineButton()
		{
			if (searchingActive)
			{
				return;
			}

			// In online mode the search starts before the timer handlers are subscribed, the
			// opposite order to the offline search.
			this.searchSystemFacade.SearchOnlineLobby();

			this.SubscribeTimerSignals();

			this.timerSystemFacade.InitializeTimer(Keys.Keys.DiscoveryValues.LOBBY_SEARCHING_DURATION);

			this.searchView.SetServersPanel(true);
			this.searchView.SetTimerParentPanel(true);

			this.searchingActive = true;
		}

		private void RepeatSearchCoroutine()
        {
			// Only one repeat is pending at a time: a lobby result that arrives while a repeat is
			// waiting restarts the 10-second wait.
			if (this.repeatSearchCoroutine != null)
			{
				this.StopCoroutine(this.repeatSearchCoroutine);
			}

			this.repeatSearchCoroutine = this.StartCoroutine(this.RepeatSearch());
        }

		private IEnumerator RepeatSearch()
        {
            // WaitForSeconds uses scaled game time. If RepeatSearch produces another lobbies-found
            // signal, OnOnlineServerFound schedules the next repeat, so polling continues until
            // StopAllCoroutines runs.
            yield return new WaitForSeconds(10);

			this.searchSystemFacade.RepeatSearch();
		}

		public void OnCancelOnlineSearchButton()
		{
			this.searchSystemFacade.CancelOnlineSearch();
			this.searchView.SetServersPanel(false);

			this.DeinitializeTimer();

			// Stops the pending repeat search so polling ends. Online buttons are left in place
			// here.
			this.StopAllCoroutines();
		}

		public void OnBackOnlineButton()
		{
			this.rootFacade.CreateNewState<MainMenuStateFactory>();
		}

		private void OnOnlineServerFound(PlayFabLobby_LobbiesFoundSignal playFabLobby_LobbyFoundSignal)
        {
			int lobbySearchResultCount = playFabLobby_LobbyFoundSignal.LobbySearchResult.Count;
			// A snapshot of the keys, because the dictionary is changed during both loops. Any id
			// still in this list after the first loop was not in the result.
			List<string> onlineServersKeys = new List<string>(this.onlineServersDictionary.Keys);

			int i;

			for (i = 0; i < lobbySearchResultCount; i++)
			{
				global::PlayFab.Multiplayer.LobbySearchResult lobbySearchResult = playFabLobby_LobbyFoundSignal.LobbySearchResult[i];
				if (this.onlineServersDictionary.ContainsKey(lobbySearchResult.LobbyId))
				{
					// ContainsKey has just confirmed the key, so this lookup always finds the
					// button.
					this.onlineServersDictionary.TryGetValue(lobbySearchResult.LobbyId, out BaseOnlineServerButton displayedServerButton);
					displayedServerButton.RefreshButton(lobbySearchResult);
				}
				else
				{
					this.onlineServersDictionary.Add(lobbySearchResult.LobbyId, this.onlineServerButtonPool.Spawn(lobbySearchResult));
				}

				// Example: shown {A, B}, result [B, C]. B is refreshed, C is spawned, and the list
				// keeps only A. A LobbyId repeated in one result refreshes the button that its
				// first occurrence spawned.
				onlineServersKeys.Remove(lobbySearchResult.LobbyId);
			}

			for (i = 0; i < onlineServersKeys.Count; i++)
			{
				// Despawns each button whose lobby is missing from the latest result, then drops
				// its entry.
				this.onlineServersDictionary.TryGetValue(onlineServersKeys[i], out BaseOnlineServerButton displayedServerButton);
				this.onlineServerButtonPool.Despawn(displayedServerButton);
				this.onlineServersDictionary.Remove(onlineServersKeys[i]);
			}

			// Every result, including an empty one, schedules the next repeat search.
			this.RepeatSearchCoroutine();
		}

		private void OnTimerEnd()
		{
			// Reached only when the countdown runs out without DeinitializeTimer having
			// unsubscribed this handler.
			this.createGameSystemFacade.InitializeLobby(this.searchView.GetResponseData(), this.evlemexNetworkRoomManager);
		}

		private void OnTimerUpdated(TimerUpdatedSignal timerUpdatedSignal)
		{
			this.searchView.UpdateTimer(timerUpdatedSignal.Value);
		}

		private void DeinitializeTimer() 
		{
			// Called from the cancel buttons, offline finds, value changes and the auto-create
			// cancel. It undoes everything a search start set up, and clears the guard last.
			this.searchView.SetTimerParentPanel(false);
			this.timerSystemFacade.DeinitializeTimer();

			this.evlemexNetworkDiscovery.UnsubscribeSignals();

			this.UnsubscribeTimerSignals();

			this.searchingActive = false;
		}

		private void SubscribeTimerSignals()
        {
			// The same method groups are used when unsubscribing, so the handlers that are removed
			// match the ones added here.
			this.signalSystemFacade.SubscribeSignal<TimerEndSignal>(this.OnTimerEnd);
			this.signalSystemFacade.SubscribeSignal<TimerUpdatedSignal>(this.OnTimerUpdated);
		}

		private void UnsubscribeTimerSignals()
        {
			this.signalSystemFacade.UnsubscribeSignal<TimerEndSignal>(this.OnTimerEnd);
			this.signalSystemFacade.UnsubscribeSignal<TimerUpdatedSignal>(this.OnTimerUpdated);
		}
	}
}
