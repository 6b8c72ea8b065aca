/*
 * PlayFab game facade with a single Initialize call.
 */
namespace Evlemex.OpenCoop.PlayFab
{
    public interface IPlayFabGameSystemFacade
    {
        void Initialize();
    }
}
