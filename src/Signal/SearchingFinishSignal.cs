/*
 * Signal with no data that marks the end of searching.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class SearchingFinishSignal : ICustomSignal
    {
        
    }
}
