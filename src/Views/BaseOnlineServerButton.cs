/*
 * List entry for one PlayFab lobby search result. Initialize fills the labels from the result and
 * wires the password-accept button. OnJoinButton then either opens the password panel or joins at
 * once. A join subscribes to PlayFab errors and to the lobby-connected signal. On connect, the
 * entry completes the current root state and loads the room manager's room scene plus its
 * additional scenes. On error, it unsubscribes and allows another attempt. The clicked flag blocks
 * repeated join presses while an attempt or the password panel is open.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using PlayFab.Multiplayer;
using UnityEngine.SceneManagement;
using Zenject;

namespace Evlemex.OpenCoop.Views
{
    public class BaseOnlineServerButton : MonoBehaviour
    {
        [SerializeField] private TMP_Text lobbyId;
        [SerializeField] private TMP_Text connectionString;
        [SerializeField] private TMP_Text playersCount;
        [SerializeField] private GameObject passwordParent;
        [SerializeField] private TMP_InputField password;
        [SerializeField] private TMP_Text wrongPasswordText;
        [SerializeField] private Button acceptPassword;
        [SerializeField] private TMP_Text lobbyStatusText;

        private Evlemex.States.IRoot rootFacade;
        private Evlemex.Signal.ISignalSystemFacade signalSystemFacade;
        private PlayFab.IPlayFabLobbySystemFacade playFabLobbySystemFacade;
        private MirrorAsset.EvlemexNetworkRoomManager evlemexNetworkRoomManager;
        
        /// <summary>
        /// Kept from Initialize; joining uses its ConnectionString.
        /// </summary>
        private LobbySearchResult lobby;
        /// <summary>
        /// Read from the lobby's search properties; an empty string means the lobby has no
        /// password.
        /// </summary>
        private string accessPassword;
        /// <summary>
        /// Set by a join press and cleared only by ResetPasswordObjects or OnError, so the join
        /// button stays inert in between.
        /// </summary>
        private bool clicked;
        
        [Inject]
        public void Inject(
            Evlemex.States.IRoot rootFacade,
            Evlemex.Signal.ISignalSystemFacade signalSystemFacade,
            PlayFab.IPlayFabLobbySystemFacade playFabLobbySystemFacade,
            MirrorAsset.EvlemexNetworkRoomManager evlemexNetworkRoomManager
        )
        {
            this.rootFacade = rootFacade;
            this.signalSystemFacade = signalSystemFacade;
            this.playFabLobbySystemFacade = playFabLobbySystemFacade;
            this.evlemexNetworkRoomManager = evlemexNetworkRoomManager;
        }

        public virtual void Initialize(LobbySearchResult lobby)
        {
            // The lobby's search properties must carry each of these keys; their values are shown
            // as stored.
            playersCount.text = lobby.SearchProperties["number_key1"];
            accessPassword = lobby.SearchProperties["string_key1"];
            lobbyId.text = lobby.LobbyId;
            connectionString.text = lobby.ConnectionString;
            lobbyStatusText.text = lobby.SearchProperties["string_key2"];
            this.lobby = lobby;
            // The listener is added here and removed only in Deinitialize, so each Initialize
            // should be paired with a Deinitialize.
            AddListeners();
        }

        private void AddListeners()
        {
            acceptPassword.onClick.AddListener(CheckPassword);
        }

        private void RemoveListeners()
        {
            acceptPassword.onClick.RemoveListener(CheckPassword);
        }

        private void SubscribeSignals()
        {
            // This is a static PlayFab event, so the handler keeps this button referenced until
            // UnsubscribeSignals runs.
            PlayFabMultiplayer.OnError += OnError;
            
            signalSystemFacade.SubscribeSignal<Signal.PlayFabLobby_LobbyConnectedSignal>(OnLobbyConnected);
        }

        private void UnsubscribeSignals()
        {
            PlayFabMultiplayer.OnError -= OnError;
            
            signalSystemFacade.UnsubscribeSignal<Signal.PlayFabLobby_LobbyConnectedSignal>(OnLobbyConnected);
        }

        /// <summary>
        /// Removing the static event handler is a no-op if no join was ever started.
        /// </summary>
        public virtual void Deinitialize()
        {
            RemoveListeners();
            UnsubscribeSignals();
            Debug.Log($"BaseOnlineServerButton::Deinitialize");
        }

        /// <summary>
        /// Updates only the player count and status; the password and connection string stay as set
        /// by Initialize.
        /// </summary>
        public void RefreshButton(LobbySearchResult lobby)
        {
            playersCount.text = lobby.SearchProperties["number_key1"];
            lobbyStatusText.text = lobby.SearchProperties["string_key2"];
        }
        
        public void OnJoinButton()
        {
            if (clicked) return;
            clicked = true;
            // With a password, the join waits for CheckPassword, and clicked stays true while the
            // panel is open.
            if (HasPassword())
            {
                passwordParent.gameObject.SetActive(true);
                return;
            }
            
            JoinToLobby();
        }

        private void JoinToLobby()
        {
            SubscribeSignals();
            playFabLobbySystemFacade.JoinLobby(lobby.ConnectionString);   
        }

        private bool HasPassword()
        {
            // Any non-empty value, including whitespace, counts as a password.
            return accessPassword != "";
        }

        private void CheckPassword()
        {
            // The comparison is exact and case-sensitive: typing "abc" for a stored "Abc" fails.
            if (PasswordIsCorrect())
            {
                // ResetPasswordObjects clears clicked, so the next line sets it again to keep the
                // join button locked during the attempt.
                ResetPasswordObjects();
                clicked = true;
                JoinToLobby();
                return;
            }
            wrongPasswordText.gameObject.SetActive(true);
            // After 3 seconds the message and panel are hidden and clicked is cleared, so the user
            // must press join again to retry.
            Invoke(nameof(ResetPasswordObjects), 3f);
        }

        private void ResetPasswordObjects()
        {
            wrongPasswordText.gameObject.SetActive(false);
            passwordParent.gameObject.SetActive(false);
            password.text = "";
            clicked = false;
        }

        private bool PasswordIsCorrect()
        {
            return password.text == accessPassword;
        }
        
        private void OnLobbyConnected(Signal.PlayFabLobby_LobbyConnectedSignal lobbyConnectedSignal)
        {
            // Unsubscribing first stops a later error or repeated signal from reaching this button
            // during the scene change.
            UnsubscribeSignals();
            rootFacade.CompleteCurrentState();
            // The room scene is loaded in single mode, which replaces the open scenes; each
            // additional scene is then loaded additively on top of it.
            SceneManager.LoadSceneAsync(evlemexNetworkRoomManager.RoomSceneBackup);
            foreach (var scene in evlemexNetworkRoomManager.RoomAdditionalScenes)
            {
                SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
            }
        }

        private void OnError(PlayFabMultiplayerErrorArgs args)
        {
            // Clearing clicked lets the user press join again; the password panel is not reopened.
            UnsubscribeSignals();
            clicked = false;
            Debug.Log("Something went wrong... See more at:" + args);
        }
    }   
}
