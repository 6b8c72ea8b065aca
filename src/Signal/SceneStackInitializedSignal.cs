/*
 * Signal with no data that marks the scene stack as initialized.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class SceneStackInitializedSignal : ICustomSignal
    {

    }
}
