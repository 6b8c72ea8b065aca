/*
 * Signal carrying an updated timer value as an int.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class TimerUpdatedSignal : ICustomSignal
    {
        public int Value { get; }

        public TimerUpdatedSignal(int value)
        {
            Value = value;
        }
    }
}
