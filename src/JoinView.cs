/*
 * The join screen's view. It returns the address text exactly as typed in its input field and
 * activates or deactivates the connection-failed and connection-in-progress objects.
 */
using Evlemex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Evlemex.OpenCoop
{
    public class JoinView : View, IJoinView
    {
        [SerializeField]
        private InputField textInput = default;

        [SerializeField]
        private GameObject connectionFailedObject;

        [SerializeField]
        private GameObject connectionProgressObject;

        #region Controller
        public string GetIpAdress()
        {
            return textInput.text;
        }

        public void SetConnectiolFailedPanel(bool value)
        {
            connectionFailedObject.SetActive(value);
        }

        public void SetConnectiolProgressPanel(bool value)
        {
            connectionProgressObject.SetActive(value);
        }
        #endregion
    }
}
