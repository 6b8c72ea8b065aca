/*
 * Networked object notified with a transfer time when a package is delivered.
 */
using Mirror;

namespace Evlemex.OpenCoop.NetworkSendFile
{
    public interface INetworkSendFile
    {
        NetworkIdentity networkIdentity_INetworkSendFileObject { get; }

        void OnPackageDelivered(double transferTime);
    }
}
