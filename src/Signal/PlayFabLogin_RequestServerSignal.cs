/*
 * Signal reporting a server request outcome with an address and port. The one-argument constructor
 * leaves Address null and Port 0, so read them only when all three values were given.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class PlayFabLogin_RequestServerSignal : ICustomSignal
    {
        public bool RequestSucceeded { get; }

        public string Address { get; }

        public ushort Port { get; }

        public PlayFabLogin_RequestServerSignal(bool requestSucceeded, string address, ushort port)
        {
            this.RequestSucceeded = requestSucceeded;
            this.Address = address;
            this.Port = port;

        }

        public PlayFabLogin_RequestServerSignal(bool requestSucceeded)
        {
            this.RequestSucceeded = requestSucceeded;
        }
    }
}
