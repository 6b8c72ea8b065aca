/*
 * Signal with no data; subscribers react only to its being raised.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class CreateChatNetworkSignal : ICustomSignal
    {
    }
}
