/*
 * Signal saying whether the player should be controlled, fixed at construction.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class SetPlayerControlSignal : ICustomSignal
    {
        public bool ShouldBeControlled { get; }

        public SetPlayerControlSignal(bool shouldBeControlled)
        {
            ShouldBeControlled = shouldBeControlled;
        }
    }
}
