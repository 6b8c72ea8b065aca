/*
 * Signal carrying one flag, set in the constructor, that says whether all players are ready.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class AllPlayersReadySignal : ICustomSignal
    {
		public bool AllPlayersReady { get; }

		public AllPlayersReadySignal(bool allPlayersReady) 
        {
            this.AllPlayersReady = allPlayersReady;
        }
    }
}
