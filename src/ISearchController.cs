/*
 * Search controller lifecycle: Initialize to set up, Dispose to tear down.
 */
namespace Evlemex.OpenCoop
{
    public interface ISearchController
    {
        void Initialize();

        void Dispose();
    }
}
