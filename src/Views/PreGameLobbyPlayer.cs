/*
 * Shows one PlayFab lobby member in the pre-game list: its entity id, owner and local-player
 * markers, and a ready button coloured green or red. The colour comes from a ready flag held on
 * this object. The flag changes only through SetStatus, which repaints the button. A click only
 * invokes the listeners that callers add and remove.
 */
using PlayFab.Multiplayer;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace Evlemex.OpenCoop.Views
{
    public class PreGameLobbyPlayer : MonoBehaviour
    {
        public bool ReadyStatus => readyStatus;

        [SerializeField]
        private Button readyButton;
        [SerializeField]
        private TMP_Text plafabID;
        [SerializeField]
        private TMP_Text ownerText;
        [SerializeField]
        private TMP_Text localPlayerText;

        private PFEntityKey entityKey;

        /// <summary>
        /// Neither Initialize nor Deinitialize resets this, so a reused pooled entry keeps its last
        /// value until SetStatus is called.
        /// </summary>
        private bool readyStatus;

        public void Initialize(PFEntityKey entityKey)
        {
            this.entityKey = entityKey;

            CheckID();
            RefreshButton();
        }

        public void Deinitialize()
        {
            Debug.LogWarning("[PreGameLobbyPlayer] Deinitialize");
        }

        /// <summary>
        /// The owner and local markers are only ever switched on here. Deinitialize leaves them as
        /// they are.
        /// </summary>
        public void UpdateOwner()
        {
            ownerText.enabled = true;
        }

        public void UpdateLocalPlayer()
        {
            localPlayerText.enabled = true;
            readyButton.interactable = true;
        }

        private void CheckID()
        {
            plafabID.text = entityKey.Id;
        }

        /// <summary>
        /// Removing a listener needs the same delegate instance that was added.
        /// </summary>
        public void AddListenerOnClickPlayerStatusChange(UnityAction action)
        {
            readyButton.onClick.AddListener(action);
        }

        public void RemoveListenerOnClickPlayerStatusChange(UnityAction action)
        {
            readyButton.onClick.RemoveListener(action);
        }

        public void SetStatus(bool status)
        {
            readyStatus = status;
            RefreshButton();
        }

        private void RefreshButton()
        {
            if (readyButton != null)
            {
                readyButton.image.color = readyStatus ? Color.green : Color.red;
            }
            else
            {
                Debug.LogError("PreGamePlayer - RefreshButton is null!");
            }
        }
    }
}
