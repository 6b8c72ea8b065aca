/*
 * Drives the create-game panel. It shows and hides the lobby settings block, and packages the
 * chosen settings and password into a discovery response.
 */
using Evlemex.OpenCoop.LobbySettings;
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.OpenCoop.Utils.Security;
using UnityEngine;
using UnityEngine.UI;

namespace Evlemex.OpenCoop.Views
{
    public class CreateGameView : UI.View, ICreateGameView
    {
        [SerializeField]
        private GameObject settingsParent;

        [SerializeField]
        private Toggle lobbyPasswordToggle;
        [SerializeField]
        private TMPro.TMP_InputField lobbyPassword;
        [SerializeField]
        private BaseLobbySettings lobbySettings;

        [SerializeField]
        private Transform lobbySettingsButtonsTransform;

        public override void Show()
        {
            settingsParent.SetActive(true);

            // The settings object receives its buttons' parent before OnShow runs. Hide works in
            // the reverse order, calling the base first.
            lobbySettings.SetTransform(lobbySettingsButtonsTransform);
            lobbySettings.OnShow();

            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
            lobbySettings.OnHide();

            settingsParent.SetActive(false);
        }

        public void TogglePasswordVisibility()
        {
            // activeInHierarchy also reflects parents, so when an ancestor is inactive this always
            // switches the field on.
            lobbyPassword.gameObject.SetActive(!lobbyPassword.gameObject.activeInHierarchy);
        }

        public BaseEvlemexDiscoveryResponse GetResponseData()
        {
            // A new key is made on each call and passed along with the ciphertext. The text is
            // encrypted even when the toggle is off, because the toggle state is sent as its own
            // argument.
            byte[] key = Encryption.GenerateKey();

            return lobbySettings.GetResponseData(lobbyPasswordToggle.isOn, Encryption.Encrypt(lobbyPassword.text, key), key);
        }

        public string LobbyPassword
        {
            get
            {
                if (!lobbyPasswordToggle.isOn)
                {
                    return "";
                }

                return lobbyPassword.text;
            }
        }
    }
}
