/*
 * Signal carrying a text message, set once at construction.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class TestSignal : ICustomSignal
    {
        public string Message { get; }

        public TestSignal(string message)
        {
            Message = message;
        }
    }
}
