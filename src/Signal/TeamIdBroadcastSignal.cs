/*
 * Signal broadcasting an unsigned team id, set once at construction.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class TeamIdBroadcastSignal : ICustomSignal
    {
        public uint TeamId { get; }

        public TeamIdBroadcastSignal(uint teamId)
        {
            TeamId = teamId;
        }

    }
}
