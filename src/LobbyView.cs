/*
 * The lobby screen's View, exposed to the rest of the code as ILobbyView.
 */
using Evlemex.UI;
using TMPro;
using UnityEngine;

namespace Evlemex.OpenCoop
{
    public class LobbyView : View, ILobbyView
    {
        [SerializeField]
        private TMP_Text loginStatusText;

        public void SetTextAndColor()
        {
        }
    }
}
