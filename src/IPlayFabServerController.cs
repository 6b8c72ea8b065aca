/*
 * PlayFab server controller lifecycle: Initialize to set up, Dispose to tear down.
 */
namespace Evlemex.OpenCoop
{
    public interface IPlayFabServerController
    {
        void Initialize();

        void Dispose();
    }
}
