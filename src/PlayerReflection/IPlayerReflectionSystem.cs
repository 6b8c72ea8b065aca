/*
 * Reflection contract taking a player's uint id when an animation occurs.
 */
namespace Evlemex.OpenCoop.PlayerReflection
{
    public interface IPlayerReflectionSystem
    {
        void OnAnimation(uint player);
    }
}
