/*
 * PlayFab game system contract with a single Initialize call.
 */
namespace Evlemex.OpenCoop.PlayFab
{
    public interface IPlayFabGameSystem
    {
        void Initialize();
    }
}
