/*
 * Search facade; SearchRoom takes the same discovery request as the system's offline search,
 * alongside cancel, online and repeat calls.
 */
using Evlemex.OpenCoop.MirrorAsset;

namespace Evlemex.OpenCoop
{
    public interface ISearchSystemFacade
    {
        void SearchRoom(BaseEvlemexDiscoveryRequest requestData);

        void CancelSearch();

        void SearchOnlineLobby();

        void CancelOnlineSearch();

        void RepeatSearch();

    }
}
