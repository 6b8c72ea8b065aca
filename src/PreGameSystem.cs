/*
 * Pre-game system with only an empty constructor and no state.
 */
namespace Evlemex.OpenCoop
{
    public class PreGameSystem : IPreGameSystem
    {
        public PreGameSystem()
        {
        }
    }
}
