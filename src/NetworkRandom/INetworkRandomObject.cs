/*
 * Networked object receiving host random responses as int or float, exposing its Mirror
 * NetworkIdentity.
 */
using Mirror;

namespace Evlemex.OpenCoop.NetworkRandom
{
    public interface INetworkRandomObject
    {
        NetworkIdentity networkIdentity_INetworkRandomObject { get; }

        void OnHostNetworkRandomResponseInt(int result);

        void OnHostNetworkRandomResponseFloat(float result);

    }
}
