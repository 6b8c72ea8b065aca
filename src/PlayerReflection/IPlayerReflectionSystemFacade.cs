/*
 * Reflection facade with the same single OnAnimation member.
 */
namespace Evlemex.OpenCoop.PlayerReflection
{
    public interface IPlayerReflectionSystemFacade
    {
        void OnAnimation(uint player);
    }
}
