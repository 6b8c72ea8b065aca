// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode) and AsyncOperation.
// A scene is a builder registered by name (RegisterScene, a stand-in extra); loads complete on a later
// EngineLoop.Frame(). Single unloads every loaded scene (not DontDestroyOnLoad), Additive adds one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> completedHandlers;

        public bool isDone { get; private set; }
        public float progress { get; private set; }

        /// <summary>Fires when done; a handler added after that is called right away (as in Unity).</summary>
        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value?.Invoke(this); else completedHandlers += value; }
            remove { completedHandlers -= value; }
        }

        internal void Complete()
        {
            isDone = true;
            progress = 1f;
            Action<AsyncOperation> handlers = completedHandlers;
            completedHandlers = null;
            if (handlers != null) EngineLoop.Call(() => handlers(this));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    internal sealed class SceneData
    {
        public string name;
        public int handle;
        public bool isLoaded;
    }

    public struct Scene : IEquatable<Scene>
    {
        private readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }

        public string name => data?.name;
        public bool isLoaded => data != null && data.isLoaded;
        public int handle => data?.handle ?? 0;
        public bool IsValid() => data != null;
        /// <summary>The scene's live top-level objects, inactive ones too.</summary>
        public GameObject[] GetRootGameObjects() => data == null ? new GameObject[0] : EngineLoop.RootsOf(data).ToArray();

        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public bool Equals(Scene other) => data == other.data;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => handle;
        public override string ToString() => name;
    }

    public static class SceneManager
    {
        private sealed class PendingLoad { public string name; public LoadSceneMode mode; public AsyncOperation op; }

        private static readonly Dictionary<string, Action> registry = new Dictionary<string, Action>();
        private static readonly List<SceneData> loaded = new List<SceneData>();
        private static List<PendingLoad> pending = new List<PendingLoad>();
        private static SceneData active, building;
        private static int nextHandle;

        internal static SceneData DontDestroyOnLoadScene { get; private set; }
        /// <summary>Where `new GameObject` goes: the scene being built, else the active scene.</summary>
        internal static SceneData TargetScene => building ?? active;

        internal static void Reset()
        {
            registry.Clear();
            loaded.Clear();
            pending = new List<PendingLoad>();
            nextHandle = 0;
            building = null;
            DontDestroyOnLoadScene = new SceneData { name = "DontDestroyOnLoad", handle = ++nextHandle, isLoaded = true };
            // The empty scene the player starts in (no name) until the first load replaces it.
            active = new SceneData { name = "", handle = ++nextHandle, isLoaded = true };
            loaded.Add(active);
        }

        /// <summary>Stand-in extra: makes a scene loadable by name; build() lays out its objects.</summary>
        public static void RegisterScene(string name, Action build) => registry[name] = build;

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);

        /// <summary>Completes on a later EngineLoop.Frame(); null (and an error log) for an unknown scene.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (sceneName == null || !registry.ContainsKey(sceneName))
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var op = new AsyncOperation();
            pending.Add(new PendingLoad { name = sceneName, mode = mode, op = op });
            return op;
        }

        public static Scene GetActiveScene() => new Scene(active);

        private static void Unload(SceneData data)
        {
            foreach (GameObject root in EngineLoop.RootsOf(data)) EngineLoop.DestroyNow(root);
            data.isLoaded = false;
            loaded.Remove(data);
            if (active == data) active = loaded.FirstOrDefault();
        }

        /// <summary>Called by EngineLoop.Frame(): completes the loads requested before this frame.</summary>
        internal static void CompletePendingLoads()
        {
            List<PendingLoad> due = pending;
            pending = new List<PendingLoad>();
            foreach (PendingLoad p in due)
            {
                if (p.mode == LoadSceneMode.Single)
                    foreach (SceneData s in loaded.ToList()) Unload(s);
                var scene = new SceneData { name = p.name, handle = ++nextHandle };
                loaded.Add(scene);
                if (p.mode == LoadSceneMode.Single || active == null) active = scene;
                building = scene;
                try { EngineLoop.BuildDeferred(() => { registry[p.name](); building = null; scene.isLoaded = true; }); }
                finally { building = null; scene.isLoaded = true; }
                p.op.Complete();
            }
        }
    }
}
