/*
 * Signal carrying one read-only flag, IsGlobal, fixed when it is constructed.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class ChangeChatSignal : ICustomSignal
    {
		public bool IsGlobal { get; }

		public ChangeChatSignal(bool isGlobal) 
        {
            this.IsGlobal = isGlobal;
        }
    }
}
