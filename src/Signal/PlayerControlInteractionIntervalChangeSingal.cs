/*
 * Signal carrying an interval as a double. The value is stored in a private field and exposed
 * through a read-only getter.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class PlayerControlInteractionIntervalChangeSingal : ICustomSignal
	{
		//  PROPERTIES

		double interval;
		public double Interval { get { return interval; } }

		//  METHODS

		public PlayerControlInteractionIntervalChangeSingal(double interval) 
		{
			this.interval = interval;
		}
	}
}
