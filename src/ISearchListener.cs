/*
 * Search screen callbacks in two parallel sets, offline and online, each with search, cancel and
 * back, plus cancel auto-create and a value-changed hook.
 */
namespace Evlemex.OpenCoop
{
    public interface ISearchListener
    {
        void OnSearchOfflineButton();

        void OnCancelOfflineSearchButton();

        void OnBackOfflineButton();

        void OnCancelAutoCreateButton();

        void OnValueChanged();

        void OnSearchOnlineButton();

        void OnCancelOnlineSearchButton();

        void OnBackOnlineButton();

    }
}
