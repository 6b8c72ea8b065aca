using System;
using System.Collections.Generic;
using Evlemex.OpenCoop.MirrorAsset;
using TMPro;
using UnityEngine;
using static Evlemex.OpenCoop.Keys.Keys.OccupyMars;

namespace Evlemex.OpenCoop.LobbySettings
{
    /// <summary>
    /// Weather and tech tree picked in two dropdowns; ints carries them as [weather, tech tree],
    /// the order ServerButton_OccupyMars reads.
    /// </summary>
    public class LobbySettings_OccupyMars : BaseLobbySettings
    {
        [SerializeField] private TMP_Dropdown weatherType;
        [SerializeField] private TMP_Dropdown techTreeType;

        private WeatherType Weather => (WeatherType)weatherType.value;
        private TechTreeType TechTree => (TechTreeType)techTreeType.value;

        public override void OnShow()
        {
            // Option texts are the enum names in enum order, so an option's index is its value.
            FillOptions(weatherType, Enum.GetNames(typeof(WeatherType)));
            FillOptions(techTreeType, Enum.GetNames(typeof(TechTreeType)));
            base.OnShow();
        }

        protected override BaseEvlemexDiscoveryRequest CreateRequest()
        {
            return new EvlemexDiscoveryRequest_OccupyMars { WeatherType = Weather, TechTreeType = TechTree };
        }

        protected override BaseEvlemexDiscoveryResponse CreateResponse()
        {
            return new EvlemexDiscoveryResponse_OccupyMars { WeatherType = Weather, TechTreeType = TechTree };
        }

        protected override List<int> GetInts()
        {
            return new List<int> { (int)Weather, (int)TechTree };
        }

        private static void FillOptions(TMP_Dropdown dropdown, string[] names)
        {
            dropdown.options.Clear();
            foreach (string name in names)
            {
                dropdown.options.Add(new TMP_Dropdown.OptionData(name));
            }
        }
    }
}
