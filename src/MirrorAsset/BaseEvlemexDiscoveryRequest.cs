using System;
using System.Collections.Generic;
using Mirror;

namespace Evlemex.OpenCoop.MirrorAsset
{
    /// <summary>
    /// What a searching client sends in LAN discovery: its level, the window of join levels it
    /// accepts and the game's own settings in ints. The filters start at the default window and
    /// are widened once the search timer passes half time.
    /// </summary>
    [Serializable]
    public class BaseEvlemexDiscoveryRequest : NetworkMessage
    {
        public int PlayerLevel;
        public int PlayerDefaultHigh;
        public int PlayerDefaultLow;
        public List<int> ints = new List<int>();

        public void GenerateDefaultSearchFilters()
        {
            SetSearchFilters(Keys.Keys.DiscoveryValues.DEFAULT_SEARCH_FILTER_LOWER, Keys.Keys.DiscoveryValues.DEFAULT_SEARCH_FILTER_HIGHER);
        }

        public void GenerateBroadenednSearchFilters()
        {
            SetSearchFilters(Keys.Keys.DiscoveryValues.BROADEND_SEARCH_FILTER_LOWER, Keys.Keys.DiscoveryValues.BROADEND_SEARCH_FILTER_HIGHER);
        }

        /// <summary>
        /// A server is kept when the player meets its minimum join level and that level is not
        /// below the lower filter, e.g. level 20 with default filters keeps minimums 15 to 20.
        /// </summary>
        public bool CheckMinimumJoinLevel(int minJoinLevel)
        {
            return minJoinLevel <= PlayerLevel && minJoinLevel >= PlayerDefaultLow;
        }

        private void SetSearchFilters(float lower, float higher)
        {
            PlayerDefaultLow = (int)Math.Floor(PlayerLevel * lower);
            PlayerDefaultHigh = (int)Math.Ceiling(PlayerLevel * higher);
        }
    }
}
