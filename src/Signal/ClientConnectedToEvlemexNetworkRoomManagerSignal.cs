/*
 * Signal carrying the Mirror NetworkConnection given to its constructor. It is exposed read-only
 * so subscribers can tell which connection the event is about.
 */
using Mirror;
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class ClientConnectedToEvlemexNetworkRoomManagerSignal : ICustomSignal
    {
		public NetworkConnection NetworkConnection { get; }

		public ClientConnectedToEvlemexNetworkRoomManagerSignal(NetworkConnection networkConnection) 
        {
            this.NetworkConnection = networkConnection;
        }
    }
}
