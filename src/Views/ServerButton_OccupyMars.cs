/*
 * Adds weather and tech tree labels to the base server button. It reads the response's ints[0] and
 * ints[1] as enum values after the base fills the common labels.
 */
using TMPro;
using Evlemex.OpenCoop.MirrorAsset;
using UnityEngine;
using static Evlemex.OpenCoop.Keys.Keys.OccupyMars;

namespace Evlemex.OpenCoop.Views
{
    public class ServerButton_OccupyMars : BaseServerButton
    {
        [SerializeField] private TMP_Text weatherType;
        [SerializeField] private TMP_Text techTreeType;
        
        public override void Initialize(BaseEvlemexDiscoveryResponse serverResponse)
        {
            base.Initialize(serverResponse);
            // The casts accept any int, and a value with no named member prints as the bare
            // number; ints must hold at least two entries.
            weatherType.text = ((WeatherType)serverResponse.ints[0]).ToString();
            techTreeType.text = ((TechTreeType)serverResponse.ints[1]).ToString();
        }

        public override void Deinitialize()
        {
            base.Deinitialize();
        }
    }
}
