/*
 * Empty custom signal type; only its type identifies the signal.
 */
namespace Evlemex.OpenCoop
{
    public class DisconnectedFromPreGameSignal : Evlemex.Signal.ICustomSignal
    {
        public DisconnectedFromPreGameSignal() { }
    }
}
