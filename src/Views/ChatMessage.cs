/*
 * Fills one chat line from a lobby message signal. It takes the author identity from Mirror or
 * from PlayFab, depending on whether the PlayFab multiplayer manager reports a network id.
 * Initialize stamps the local time, then a colour helper rewrites the author label with that time.
 * Local messages are coloured white and others get the team colour. Deinitialize clears both
 * labels when the pool takes the line back.
 */
using System;
using PlayFab.Party;
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.OpenCoop.Signal;
using TMPro;
using UnityEngine;

namespace Evlemex.OpenCoop.Views
{
    public class ChatMessage : MonoBehaviour
    {
        [SerializeField]
        private TMP_Text messageText;
        [SerializeField]
        private TMP_Text messageAuthor;

        /// <summary>
        /// Set on each Initialize, so a refresh also takes a new timestamp.
        /// </summary>
        private string time = default;

        private EvlemexNetworkRoomPlayer evlemexNetworkRoomPlayer = default;

        public void Initialize(LobbyMessageReceivedSignal lobbyMessageReceivedSignal)
        {
            messageText.text = lobbyMessageReceivedSignal.Message;

            time = DateTime.Now.ToString("HH:mm:ss");

            // A null NetworkId selects the Mirror path, where the author is the room player's
            // netId. Otherwise the PlayFab player's entity id is used.
            if (PlayFabMultiplayerManager.Get().NetworkId == null)
            {
                evlemexNetworkRoomPlayer = lobbyMessageReceivedSignal.EvlemexNetworkRoomPlayer;
                // Provisional author text: the colour helper below overwrites it with the
                // time-prefixed form.
                messageAuthor.text = evlemexNetworkRoomPlayer.netId.ToString();

                RefreshColors(Color.blue);
            }
            else
            {
                messageAuthor.text = lobbyMessageReceivedSignal.PlayFabPlayer.EntityKey.Id;

                RefreshColorsPlayFab(Color.blue, lobbyMessageReceivedSignal);
            }
        }

        public void RefreshButton(LobbyMessageReceivedSignal lobbyMessageReceivedSignal)
        {
            Initialize(lobbyMessageReceivedSignal);
        }

        public void Deinitialize()
        {
            messageAuthor.text = string.Empty;
            messageText.text = string.Empty;
        }

        private void RefreshColors(Color teamColor)
        {
            messageAuthor.color = evlemexNetworkRoomPlayer.isLocalPlayer ? Color.white : teamColor;
            // A local author reads as the time plus " You", for example "09:30:00 You". Anyone
            // else reads as the time, a space and the netId.
            messageAuthor.text = evlemexNetworkRoomPlayer.isLocalPlayer ? time + " You" : time + " " + evlemexNetworkRoomPlayer.netId.ToString();
            messageText.color = evlemexNetworkRoomPlayer.isLocalPlayer ? Color.white : teamColor;
        }

        private void RefreshColorsPlayFab(Color teamColor, LobbyMessageReceivedSignal lobbyMessageReceivedSignal)
        {
            messageAuthor.color = lobbyMessageReceivedSignal.PlayFabPlayer.IsLocal ? Color.white : teamColor;
            messageAuthor.text = lobbyMessageReceivedSignal.PlayFabPlayer.IsLocal ? time + " You" : time + " " + lobbyMessageReceivedSignal.PlayFabPlayer.EntityKey.Id;
            messageText.color = lobbyMessageReceivedSignal.PlayFabPlayer.IsLocal ? Color.white : teamColor;
        }
    }
}
