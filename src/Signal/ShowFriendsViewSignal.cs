/*
 * Signal with no data that asks for the friends view.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class ShowFriendsViewSignal : ICustomSignal
    {
    }
}
