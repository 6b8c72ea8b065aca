// Stand-in for Unity's player loop (not Unity API): the host drives frames on a simulated clock of
// 1/60 s; this class keeps every live object, sends the lifecycle messages (found by name through
// reflection, any access), steps coroutines and Invoke timers, and runs the end-of-frame destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameSeconds = 1f / 60f;

        internal sealed class PendingInvoke { public MonoBehaviour owner; public string method; public double due; public int frame; }

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        private static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        private static List<Action> posted = new List<Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        private static List<MonoBehaviour> deferredBehaviours;   // non-null while a scene builder runs
        private static List<GameObject> deferredObjects;
        private static int nextSeq;
        private static double fixedAccumulator;
        internal static double time;

        public static string DataFolder { get; private set; }
        public static int FrameCount { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static HashSet<KeyCode> KeysDown { get; } = new HashSet<KeyCode>();
        /// <summary>Exceptions thrown by messages, coroutines, Invoke and posted actions (each was also logged).</summary>
        public static List<Exception> Exceptions { get; } = new List<Exception>();

        /// <summary>Forgets every object (old ones now compare equal to null), scene (and scene registration),
        /// queued action, coroutine, timer, key and quit flag; time back to 0; reads PlayerPrefs from dataFolder.</summary>
        public static void Reset(string dataFolder, bool batchMode)
        {
            foreach (GameObject g in objects)
                foreach (Component c in g.components) g.destroyed = c.destroyed = true;
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            posted = new List<Action>();
            deferredBehaviours = null; deferredObjects = null;
            nextSeq = 0; fixedAccumulator = 0; time = 0; FrameCount = 0;
            QuitRequested = false;
            KeysDown.Clear(); Exceptions.Clear();
            Object.ResetIds();
            DataFolder = dataFolder;
            Application.Reset(batchMode);
            Time.fixedDeltaTime = 0.02f;
            Cursor.lockState = CursorLockMode.None;
            Random.InitState(Environment.TickCount);
            Resources.Reset();
            PlayerPrefs.Load();
            SceneManager.Reset();
        }

        /// <summary>Runs action during the next Frame(), never synchronously.</summary>
        public static void Post(Action action) => posted.Add(action);

        /// <summary>An asset GameObject: no scene, no lifecycle messages, not found by FindObjectOfType.</summary>
        public static GameObject NewPrefab(string name) => new GameObject(name, true);

        /// <summary>A child object of a prefab asset (same rules as NewPrefab).</summary>
        public static GameObject NewPrefab(string name, Transform parent)
        {
            var g = new GameObject(name, true);
            g.transform.SetParent(parent, false);
            return g;
        }

        /// <summary>One frame of 1/60 s: time, posted actions, scene loads, Start (for behaviours enabled in an
        /// earlier frame), FixedUpdate, Update, coroutines and Invoke timers, LateUpdate, end-of-frame destroys.</summary>
        public static void Frame()
        {
            FrameCount++;
            time += FrameSeconds;

            List<Action> actions = posted;
            posted = new List<Action>();
            foreach (Action a in actions) Call(a);

            SceneManager.CompletePendingLoads();

            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.enabledCalled && !mb.started && mb.enableFrame < FrameCount)
                {
                    mb.started = true;
                    object r = SendMessage(mb, "Start");
                    if (r is IEnumerator e && mb.enabledCalled) mb.StartCoroutine(e);
                }

            fixedAccumulator += FrameSeconds;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-9)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try { Broadcast("FixedUpdate"); } finally { Time.inFixedStep = false; }
            }

            Broadcast("Update");

            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.Ready()) c.Step();
            foreach (PendingInvoke inv in invokes.ToArray())
            {
                if (Object.IsNull(inv.owner)) { invokes.Remove(inv); continue; }
                if (time + 1e-9 < inv.due || FrameCount <= inv.frame || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                MethodInfo m = FindMethod(inv.owner.GetType(), inv.method);
                Call(() => m.Invoke(inv.owner, null));
            }

            Broadcast("LateUpdate");

            while (true)
            {
                var due = destroyQueue.Where(d => d.due <= time + 1e-9).ToList();
                if (due.Count == 0) break;
                foreach (var d in due) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.enabledCalled && FindMethod(mb.GetType(), message) != null) SendMessage(mb, message);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            methodCache[(type, name)] = found;
            return found;
        }

        internal static object SendMessage(object target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            object result = null;
            if (m != null) Call(() => result = m.Invoke(target, null));
            return result;
        }

        internal static void Call(Action action)
        {
            try { action(); }
            catch (Exception e) { Report(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e); }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static GameObject[] LiveObjects() => objects.ToArray();

        internal static void RegisterObject(GameObject go)
        {
            go.sceneData = SceneManager.TargetScene;
            objects.Add(go);
            if (deferredObjects != null) { go.deferred = true; deferredObjects.Add(go); }
        }

        internal static void RegisterBehaviour(MonoBehaviour mb, bool refresh = true)
        {
            mb.seq = ++nextSeq;
            mb.order = mb.GetType().GetCustomAttribute<DefaultExecutionOrder>(false)?.order ?? 0;
            if (mb.go.isPrefab) return;
            int i = behaviours.FindIndex(b => b.order > mb.order);
            behaviours.Insert(i < 0 ? behaviours.Count : i, mb);
            if (mb.go.deferred) deferredBehaviours.Add(mb);
            else if (refresh) RefreshBehaviour(mb);
        }

        /// <summary>Brings a behaviour's messages in line with its state: Awake when first active,
        /// OnEnable/OnDisable when (active and enabled) changes; deactivation stops its coroutines.</summary>
        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            GameObject go = mb.go;
            bool gone = mb.dying || mb.destroyed;
            if (go == null || go.isPrefab || go.deferred || gone && !mb.enabledCalled) return;
            bool active = go.activeInHierarchy && !gone;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                SendMessage(mb, "Awake");
                active = go.activeInHierarchy && !mb.dying && !mb.destroyed;
            }
            bool want = active && mb.enabled && mb.awoken;
            if (want && !mb.enabledCalled)
            {
                mb.enabledCalled = true;
                mb.enableFrame = FrameCount;
                SendMessage(mb, "OnEnable");
            }
            else if (!want && mb.enabledCalled)
            {
                mb.enabledCalled = false;
                SendMessage(mb, "OnDisable");
            }
            if (!active) mb.StopAllCoroutines();
        }

        internal static void RefreshTree(GameObject root)
        {
            if (root.isPrefab) return;
            foreach (GameObject g in root.Tree(true).ToList())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                    RefreshBehaviour(mb);
        }

        /// <summary>Moves a re-parented subtree into its new parent's scene, or into the prefab asset.</summary>
        internal static void MoveTree(GameObject root, bool toPrefab, SceneData scene)
        {
            foreach (GameObject g in root.Tree(true).ToList())
            {
                if (toPrefab && !g.isPrefab)
                {
                    g.isPrefab = true;
                    objects.Remove(g);
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>()) behaviours.Remove(mb);
                    deferredObjects?.Remove(g);
                }
                g.sceneData = g.isPrefab ? null : scene;
            }
        }

        /// <summary>Called by a scene load: runs builder with new objects deferred, then sends Awake/OnEnable
        /// to what it built, ordered by [DefaultExecutionOrder] then creation.</summary>
        internal static void BuildDeferred(Action builder)
        {
            deferredObjects = new List<GameObject>();
            deferredBehaviours = new List<MonoBehaviour>();
            List<GameObject> builtObjects = deferredObjects;
            List<MonoBehaviour> built = deferredBehaviours;
            try { Call(builder); }
            finally { deferredObjects = null; deferredBehaviours = null; }
            foreach (GameObject g in builtObjects) g.deferred = false;
            foreach (MonoBehaviour mb in built.OrderBy(b => b.order).ThenBy(b => b.seq).ToList())
                if (!mb.go.isPrefab) RefreshBehaviour(mb);
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (!Object.IsNull(obj)) destroyQueue.Add((obj, time + Math.Max(0, t)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            switch (obj)
            {
                case GameObject go:
                    List<GameObject> tree = go.Tree(true).ToList();
                    List<MonoBehaviour> all = tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
                    if (go.dying) return;
                    foreach (GameObject g in tree) g.dying = true;
                    foreach (MonoBehaviour mb in all) { mb.dying = true; RefreshBehaviour(mb); }
                    foreach (MonoBehaviour mb in all) if (mb.awoken && !go.isPrefab) SendMessage(mb, "OnDestroy");
                    foreach (GameObject g in tree)
                    {
                        g.destroyed = true;
                        foreach (Component c in g.components) c.destroyed = true;
                        objects.Remove(g);
                    }
                    foreach (MonoBehaviour mb in all) Forget(mb);
                    go.transform.parentField?.children.Remove(go.transform);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    if (c.dying) return;
                    c.dying = true;
                    if (c is MonoBehaviour b)
                    {
                        RefreshBehaviour(b);
                        if (b.awoken && !b.go.isPrefab) SendMessage(b, "OnDestroy");
                        Forget(b);
                    }
                    c.destroyed = true;
                    c.go.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        private static void Forget(MonoBehaviour mb)
        {
            behaviours.Remove(mb);
            coroutines.RemoveAll(c => c.owner == mb && (c.done = true));
            invokes.RemoveAll(i => i.owner == mb);
        }

        internal static void MarkDontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (Object.IsNull(go) || go.isPrefab) return;
            foreach (GameObject g in go.transform.root.go.Tree(true)) g.sceneData = SceneManager.DontDestroyOnLoadScene;
        }

        /// <summary>Live, not destroyed objects whose scene is the given one (roots only).</summary>
        internal static List<GameObject> RootsOf(SceneData scene)
            => objects.Where(g => g.sceneData == scene && g.transform.parentField == null && !g.destroyed).ToList();

        /// <summary>OnApplicationQuit to every live behaviour, then QuitRequested.</summary>
        internal static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.awoken && !mb.destroyed) SendMessage(mb, "OnApplicationQuit");
            QuitRequested = true;
        }
    }
}
