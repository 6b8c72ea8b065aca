/*
 * Game controller contract with paired Initialize and Deinitialize calls.
 */
namespace Evlemex.OpenCoop
{
    public interface IGameController
    {
        void Initialize();
        void Deinitialize();
    }
}
