/*
 * Main menu view on the shared view base, holding a serialized login status text.
 */
using UnityEngine;
using TMPro;

namespace Evlemex.OpenCoop
{
    public class MainMenuView : UI.View, IMainMenuView
    {
        [SerializeField] private TMP_Text loginStatusText;
        
        public void SetTextAndColor()
        {
        }
    }
}
