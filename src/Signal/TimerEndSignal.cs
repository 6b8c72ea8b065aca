/*
 * Signal with no data that marks a timer's end.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class TimerEndSignal : ICustomSignal
    {
    }
}
