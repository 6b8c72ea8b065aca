/*
 * Chat controller lifecycle contract: Initialize to set up, Dispose to tear down.
 */
namespace Evlemex.OpenCoop
{
    public interface IChatController
    {
        void Initialize();
        void Dispose();
    }
}
