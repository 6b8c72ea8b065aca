/*
 * Signal carrying one message string, fixed when it is constructed.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class LobbyMessageSentSignal : ICustomSignal
    {
		public string Message { get; }

		public LobbyMessageSentSignal(string message) 
        {
            this.Message = message;
        }
    }
}
