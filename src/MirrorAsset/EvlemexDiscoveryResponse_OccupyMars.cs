using System;
using static Evlemex.OpenCoop.Keys.Keys.OccupyMars;

namespace Evlemex.OpenCoop.MirrorAsset
{
    /// <summary>
    /// Carries the weather and tech tree back alongside the base discovery response fields.
    /// </summary>
    [Serializable]
    public class EvlemexDiscoveryResponse_OccupyMars : BaseEvlemexDiscoveryResponse
    {
        public WeatherType WeatherType;
        public TechTreeType TechTreeType;
    }
}
