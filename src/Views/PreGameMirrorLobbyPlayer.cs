/*
 * Renders one Mirror room player in the pre-game list: its netId, whether this client owns it, its
 * connection address when known, and a ready button that follows readyToBegin. Every method reads
 * the stored player, so Initialize must come first. A click asks the server to flip the ready
 * state, and the colour updates only when OnReadyStatusChanged is called afterwards.
 */
using Mirror;
using Evlemex.OpenCoop.MirrorAsset;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace Evlemex.OpenCoop.Views
{
    /// <summary>
    /// Mirrorの<see cref="NetworkRoomPlayer"/>の管理用クラスです
    /// 責任範囲は自身が属する<see cref="EvlemexNetworkRoomPlayer"/>が管理する範囲です
    /// PlayFabを使用する際はこのクラスを使用しないでください
    /// </summary>
    public class PreGameMirrorLobbyPlayer : MonoBehaviour
    {
        [SerializeField]
        private TMP_Text hostAdress;
        [SerializeField]
        private Button readyButton;
        [SerializeField]
        private GameObject authorityText;
        [SerializeField]
        private TMP_Text networkId;

        [SerializeField]
        private NetworkRoomPlayer evlemexNetworkRoomPlayer;

        public void Initialize(EvlemexNetworkRoomPlayer evlemexNetworkRoomPlayer)
        {
            this.evlemexNetworkRoomPlayer = evlemexNetworkRoomPlayer;

            readyButton.image.color = Color.red;
            networkId.text = evlemexNetworkRoomPlayer.netId.ToString();

            CheckAuthority();
            CheckConnection();
        }

        public void Deinitialize()
        {
            evlemexNetworkRoomPlayer = null;
            Debug.LogError("[PreGamePlayer] Deinitialize");
        }

        /// <summary>
        /// GUIで使うので外部からの呼び出し禁止
        /// </summary>
        public void OnReadyButton()
        {
            // CmdChangeReadyState is a Mirror command, so readyToBegin is flipped on the server.
            evlemexNetworkRoomPlayer.CmdChangeReadyState(!evlemexNetworkRoomPlayer.readyToBegin);
        }

        public void OnReadyStatusChanged(bool status)
        {
            // The status argument is ignored: the colour is read from readyToBegin instead.
            RefreshButton();
        }

        private void CheckAuthority()
        {
            // isOwned is true only on the client with authority over this player, so only that
            // client gets an interactable button.
            if (evlemexNetworkRoomPlayer.isOwned)
            {
                authorityText.SetActive(true);
                readyButton.interactable = true;
            }
            else
            {
                authorityText.SetActive(false);
                readyButton.interactable = false;
            }
        }

        private void CheckConnection()
        {
            // In Mirror, connectionToClient is set only on the server side. On other clients the
            // address label keeps its prefab text.
            if (evlemexNetworkRoomPlayer.connectionToClient == null)
            {
                return;
            }

            hostAdress.text = evlemexNetworkRoomPlayer.connectionToClient?.address + ":";
        }

        private void RefreshButton()
        {
            if (readyButton != null)
            {
                readyButton.image.color = evlemexNetworkRoomPlayer.readyToBegin ? Color.green : Color.red;
            }
            else
            {
                Debug.LogError("PreGamePlayer - RefreshButton is null!");
            }
        }
    }
}
