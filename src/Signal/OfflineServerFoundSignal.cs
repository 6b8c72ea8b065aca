/*
 * Signal carrying one discovery response. SearchController keys its offline server buttons by the
 * response's serverId.
 */
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class OfflineServerFoundSignal : ICustomSignal
    {
		public BaseEvlemexDiscoveryResponse ServerResponse { get; }

		public OfflineServerFoundSignal(BaseEvlemexDiscoveryResponse serverResponse)
		{
			this.ServerResponse = serverResponse;
		}
	}
}
