/*
 * Signal that pairs a Mirror NetworkConnection with the authenticator's AuthResponseMessage for
 * that client. Both are set once in the constructor and cannot change afterwards, so every
 * subscriber sees the same pair.
 */
using Mirror;
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class ClientDisconnectedFromEvlemexNetworkRoomManagerSignal : ICustomSignal
	{
		public NetworkConnection NetworkConnection { get; }
		public EvlemexNetworkAuthenticator.AuthResponseMessage AuthResponseMessage { get; }

		public ClientDisconnectedFromEvlemexNetworkRoomManagerSignal(
			NetworkConnection networkConnection, 
			EvlemexNetworkAuthenticator.AuthResponseMessage authResponseMessage
		) {
			this.NetworkConnection = networkConnection;
			this.AuthResponseMessage = authResponseMessage;
		}
	}
}
