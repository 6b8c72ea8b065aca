/*
 * Search screen view that toggles its servers panel, its timer and its online and offline button
 * groups. Discovery request and response data come from a serialized lobby settings object. That
 * object is handed the buttons' parent transform each time the view is shown.
 */
using UnityEngine;
using TMPro;
using Evlemex.OpenCoop.LobbySettings;
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.UI;

namespace Evlemex.OpenCoop.Views
{
    public class SearchView : View, ISearchView
    {
        [SerializeField] private GameObject serversPanel;
        [SerializeField] private TMP_Text timerText;
        [SerializeField] private GameObject timerParent;

        [SerializeField] private BaseLobbySettings lobbySettings;
        [SerializeField] private Transform lobbySettingsButtonsTransform;

        [SerializeField] private GameObject onlineButtons;
        [SerializeField] private GameObject offlineButtons;
        
        public override void Show()
        {
            // The transform is set before OnShow, so the lobby settings know where their buttons
            // go when they are shown.
            lobbySettings.SetTransform(lobbySettingsButtonsTransform);
            lobbySettings.OnShow();
            base.Show();
        }

        public override void Hide()
        {
            // The order is the reverse of Show: the view hides first, then the lobby settings are
            // told.
            base.Hide();
            lobbySettings.OnHide();
        }

        public void SetServersPanel(bool value)
        {
            serversPanel.SetActive(value);
        }

        public void SetTimerParentPanel(bool value)
        {
            timerParent.SetActive(value);
        }

        public BaseEvlemexDiscoveryRequest GetRequestData()
        {
            return lobbySettings.GetRequestData();
        }

        public BaseEvlemexDiscoveryResponse GetResponseData()
        {
            // Fixed arguments are passed; System.Array.Empty<byte>() returns a shared zero-length
            // array instead of allocating one.
            return lobbySettings.GetResponseData(false,
                string.Empty, 
                System.Array.Empty<byte>());
        }

        /// <summary>
        /// Shows the number as plain text, with no formatting or padding.
        /// </summary>
        public void UpdateTimer(int value)
        {
            timerText.text = value.ToString();
        }

        /// <summary>
        /// The two button groups are always set to opposite states, so exactly one of them is
        /// active.
        /// </summary>
        public void ShowOfflineButtons()
        {
            onlineButtons.SetActive(false);
            offlineButtons.SetActive(true);
        }

        public void ShowOnlineButtons()
        {
            onlineButtons.SetActive(true);
            offlineButtons.SetActive(false);
        }
    }
}
