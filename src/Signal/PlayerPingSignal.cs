/*
 * Signal carrying a player id and an Rtt value. Both are fixed in the constructor and exposed only
 * through getters.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class PlayerPingSignal : ICustomSignal
	{
		//  PROPERTIES

		uint playerId;
		public uint PlayerId { get { return playerId; } }

		double rtt;
		public double Rtt { get { return rtt; } }

		//  METHODS

		public PlayerPingSignal(uint playerId, double rtt) 
		{
			this.playerId = playerId;
			this.rtt = rtt;
		}
	}
}
