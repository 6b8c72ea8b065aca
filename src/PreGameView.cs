/*
 * Pre-game screen view that shows the lobby address, hides the friends panel, and sets whether the
 * Start button is visible and whether it can be pressed, all through inspector-assigned
 * references.
 */
using Evlemex.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Evlemex.OpenCoop
{
    public class PreGameView : View, IPreGameView
    {
        [SerializeField] private TMP_Text ipAddress;
        [SerializeField] private Transform friendsPanel;
        [SerializeField] private Button startButton;

        /// <inheritdoc />
        public void SetLobbyAddress(string networkAddress)
        {
            ipAddress.text = networkAddress;
        }

        /// <inheritdoc />
        public void HideFriendsPanel()
        {
            friendsPanel.gameObject.SetActive(false);
        }

        /// <inheritdoc />
        public override void Hide()
        {
            // Clearing the address on hide keeps an old lobby address from appearing when the view
            // is shown again.
            ipAddress.text = string.Empty;
            base.Hide();
        }

        /// <inheritdoc />
        public void SetStartButton(bool value)
        {
            startButton.gameObject.SetActive(value);
        }

        /// <inheritdoc />
        public void SetStartButtonInteractable(bool allPlayersReady)
        {
            startButton.interactable = allPlayersReady;
        }
    }
}
