/*
 * Signal carrying one integer value, fixed when it is constructed.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class LobbyPlayersValueChangedSignal : ICustomSignal
    {
		public int Value { get; }

		public LobbyPlayersValueChangedSignal(int newValue)
		{
			this.Value = newValue;
		}
	}
}
