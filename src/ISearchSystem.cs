/*
 * Search contract: offline lobby search driven by a discovery request, online search, cancelling
 * each, and repeating a search.
 */
using Evlemex.OpenCoop.MirrorAsset;

namespace Evlemex.OpenCoop
{
    public interface ISearchSystem
    {
        void SearchOfflineLobby(BaseEvlemexDiscoveryRequest requestData);

        void CancelOfflineSearch();

        void SearchOnlineLobby();

        void CancelOnlineSearch();

        void RepeatSearch();
    }

}
