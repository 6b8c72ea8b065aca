/*
 * Signal carrying a message text and its sender. The sender is either a PlayFab Party player or a
 * Mirror room player, and each constructor sets only one of them, leaving the other at its
 * default.
 */
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.Signal;
using PlayFab.Party;

namespace Evlemex.OpenCoop.Signal
{
    public class LobbyMessageReceivedSignal : ICustomSignal
    {
		public string Message { get; }

		/// <summary>
		/// Unlike the other members this is a public field rather than a get-only property, so it
		/// can be reassigned after construction.
		/// </summary>
		public PlayFabPlayer PlayFabPlayer;

		public EvlemexNetworkRoomPlayer EvlemexNetworkRoomPlayer { get; }

		public LobbyMessageReceivedSignal(string message, PlayFabPlayer playFabPlayer)
		{
			this.Message = message;
			this.PlayFabPlayer = playFabPlayer;
		}

		public LobbyMessageReceivedSignal(string message, EvlemexNetworkRoomPlayer evlemexNetworkRoomPlayer) 
		{
			this.Message = message;
			this.EvlemexNetworkRoomPlayer = evlemexNetworkRoomPlayer;
		}
    }
}
