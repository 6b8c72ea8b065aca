/*
 * Signal with no data that marks a PlayFab server shutdown.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class PlayFabServer_ShutdownSignal : ICustomSignal
    {
    }
}
