/*
 * Join controller lifecycle contract: Initialize to set up, Dispose to tear down.
 */
namespace Evlemex.OpenCoop
{
    public interface IJoinController
    {
        void Initialize();

        void Dispose();
    }
}
