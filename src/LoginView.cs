/*
 * Login screen view that switches between a row of login buttons and a panel for typing a specific
 * ID, and exposes the typed ID; Show always returns it to the buttons.
 */
using UnityEngine;
using TMPro;

namespace Evlemex.OpenCoop
{
    public class LoginView : UI.View, ILoginView
    {
        [SerializeField] private Transform buttons;
        
        [Header("Login with specific ID")]
        [SerializeField] private Transform customLoginPanel;
        [SerializeField] private TMP_InputField idInputField;

        public override void Show()
        {
            base.Show();

            ShowSpecificLoginPanel(false);
        }

        private void ShowButtonsVisible(bool visible)
        {
            buttons.gameObject.SetActive(visible);
        }

        public void ShowSpecificLoginPanel(bool visible)
        {
            // The buttons and the ID panel are kept exclusive: true hides the buttons and shows
            // the panel, false does the reverse.
            ShowButtonsVisible(!visible);
            customLoginPanel.gameObject.SetActive(visible);
        }

        public string SpecificID
        {
            get { return idInputField.text; }
        }
    }
}
