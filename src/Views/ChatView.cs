/*
 * Unity view for the chat message input, the chat title and the network id box, with plain getters
 * and setters over their TextMeshPro text.
 */
using UnityEngine;
using Evlemex.UI;
using TMPro;

namespace Evlemex.OpenCoop.Views
{
    public class ChatView : View, IChatView
    {
        [SerializeField]
        private TMP_InputField inputField;
        [SerializeField]
        private TMP_Text chatTitle;
        [SerializeField]
        private TMP_InputField networkIdTextBox;

        public string GetMessage()
        {
            return inputField.text;
        }

        public void ClearMessageInput()
        {
            // Empties the message field after a send.
            inputField.text = "";
        }

        public void ClearNetworkInput()
        {
            networkIdTextBox.text = "";
        }

        public void SetTitle(string title)
        {
            chatTitle.text = title;
        }

        public void SetNetworkId(string netID)
        {
            networkIdTextBox.text = netID;
        }

        public string GetNetworkId()
        {
            return networkIdTextBox.text;
        }

        public void SetInputFiledReadOnly(bool isReadOnly)
        {
            // Only the network id box is affected, not the message input.
            networkIdTextBox.readOnly = isReadOnly;
        }
    }
}
