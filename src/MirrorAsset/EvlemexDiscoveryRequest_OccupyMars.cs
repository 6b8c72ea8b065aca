using System;
using static Evlemex.OpenCoop.Keys.Keys.OccupyMars;

namespace Evlemex.OpenCoop.MirrorAsset
{
    /// <summary>
    /// Adds the Occupy Mars weather and tech tree choices to the base discovery request.
    /// </summary>
    [Serializable]
    public class EvlemexDiscoveryRequest_OccupyMars : BaseEvlemexDiscoveryRequest
    {
        public WeatherType WeatherType;
        public TechTreeType TechTreeType;
    }
}
