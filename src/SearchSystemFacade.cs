/*
 * Forwards search calls to ISearchSystem. SearchRoom and CancelSearch map to offline discovery,
 * and the remaining three map to the online PlayFab search and its repeat and cancel.
 */
using Evlemex.OpenCoop.MirrorAsset;
using UnityEngine;

namespace Evlemex.OpenCoop
{
    public class SearchSystemFacade : ISearchSystemFacade
    {
        private readonly ISearchSystem searchSystem;

        public SearchSystemFacade(ISearchSystem searchSystem)
        {
            this.searchSystem = searchSystem;
        }

        /// <summary>
        /// A second SearchRoom before CancelSearch is ignored by the offline guard in the search
        /// system.
        /// </summary>
        public void SearchRoom(BaseEvlemexDiscoveryRequest requestData)
        {
            searchSystem.SearchOfflineLobby(requestData);
        }

        public void CancelSearch()
        {
            searchSystem.CancelOfflineSearch();
        }

        public void SearchOnlineLobby()
        {
            searchSystem.SearchOnlineLobby();
        }

        public void CancelOnlineSearch()
        {
            searchSystem.CancelOnlineSearch();
        }

        public void RepeatSearch()
        {
            searchSystem.RepeatSearch();
        }
    }
}
