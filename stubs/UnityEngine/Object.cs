// Stand-in for UnityEngine.Object, Component, Behaviour and ScriptableObject: Unity's "destroyed equals
// null" semantics, Instantiate/Destroy/DontDestroyOnLoad/FindObjectOfType over the stand-in engine
// (the real work is in EngineLoop and Cloner).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId;
        /// <summary>
        /// IDs here count up from 1 for every object in creation order, and ResetIds starts them
        /// again from 1; in Unity, objects created at runtime get negative IDs.
        /// </summary>
        private readonly int instanceId = ++nextId;
        private string objectName = "";
        internal bool destroyed, dying;   // dying: OnDisable/OnDestroy under way, not yet null

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objectName;
        internal virtual void SetName(string value) => objectName = value ?? "";
        internal static void ResetIds() => nextId = 0;

        public int GetInstanceID() => instanceId;

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other)
        {
            if (!ReferenceEquals(other, null) && !(other is Object)) return false;
            return this == (Object)other;
        }
        public override int GetHashCode() => instanceId;
        public override string ToString() => IsNull(this) ? "null" : $"{name} ({GetType().FullName})";

        // ---- cloning ----
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Cloner.Clone(original, null, (position, rotation));
        public static Object Instantiate(Object original) => Cloner.Clone(original, null, null);

        // ---- destruction ----
        /// <summary>Destroys at the end of the frame (after t seconds of Time.time when t > 0).</summary>
        public static void Destroy(Object obj, float t = 0) => EngineLoop.QueueDestroy(obj, t);
        public static void DontDestroyOnLoad(Object target) => EngineLoop.MarkDontDestroyOnLoad(target);

        // ---- search over live, active objects ----
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindAll(typeof(T)).Cast<T>().ToArray();

        private static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in EngineLoop.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        internal override string GetName() => go != null ? go.name : base.GetName();
        internal override void SetName(string value) { if (go != null) go.name = value; else base.SetName(value); }

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => go.TryGetComponent(out component);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        private bool enabledField = true;

        /// <summary>Turning it on/off on an active object sends OnEnable/OnDisable.</summary>
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (this is MonoBehaviour mb) EngineLoop.RefreshBehaviour(mb);
            }
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>Creates the asset object and sends it Awake and OnEnable, as Unity does.</summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            EngineLoop.SendMessage(so, "Awake");
            EngineLoop.SendMessage(so, "OnEnable");
            return so;
        }
    }
}
