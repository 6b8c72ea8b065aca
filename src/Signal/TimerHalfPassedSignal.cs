/*
 * Signal with no data that marks half of a timer passed.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class TimerHalfPassedSignal : ICustomSignal
    {
    }
}
