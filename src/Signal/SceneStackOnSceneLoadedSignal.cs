/*
 * Signal carrying a loaded scene's index in a public field that can be changed.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class SceneStackOnSceneLoadedSignal : ICustomSignal
    {
        public int sceneIndex;

        public SceneStackOnSceneLoadedSignal(int sceneIndex)
        {
            this.sceneIndex = sceneIndex;
        }
    }
}
