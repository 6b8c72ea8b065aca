using Mirror;
using Evlemex.OpenCoop.MirrorAsset;
using UnityEngine;

namespace Evlemex.OpenCoop.PlayerReflection
{
    /// <summary>
    /// Shows on this client what another player did: the room player with the given netId plays
    /// the animation.
    /// </summary>
    public class PlayerReflectionSystem : IPlayerReflectionSystem
    {
        public void OnAnimation(uint player)
        {
            if (NetworkClient.spawned.TryGetValue(player, out NetworkIdentity identity)
                && identity.TryGetComponent(out EvlemexNetworkRoomPlayer roomPlayer))
            {
                roomPlayer.OnAnimation();
                return;
            }

            Debug.LogWarning($"[PlayerReflectionSystem] No room player with netId {player}");
        }
    }
}
