/*
 * Search view: visibility, servers and timer panels, an integer timer display, offline or online
 * button sets, and getters for discovery request and response data.
 */
using Evlemex.OpenCoop.MirrorAsset;

namespace Evlemex.OpenCoop
{
    public interface ISearchView
    {
        void Show();

        void Hide();

        void SetServersPanel(bool value);

        void SetTimerParentPanel(bool value);

        BaseEvlemexDiscoveryRequest GetRequestData();

        BaseEvlemexDiscoveryResponse GetResponseData();

        /// <summary>
        /// Receives a whole-number value, so any fractional time must be rounded before display.
        /// </summary>
        void UpdateTimer(int value);

        void ShowOfflineButtons();

        void ShowOnlineButtons();
    }
}
