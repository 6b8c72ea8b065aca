// Stand-in for UnityEngine.GameObject and Transform: components, activation (Awake/OnEnable/OnDisable
// go out through EngineLoop as the active state changes), parenting, scene membership, positions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool isPrefab;      // asset: no scene, no messages, not found
        internal bool deferred;      // built by a scene builder that has not returned yet
        internal SceneData sceneData;

        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            isPrefab = prefab;
            transform = new Transform { go = this };
            components.Add(transform);
            if (!prefab) EngineLoop.RegisterObject(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => !destroyed && !dying && activeSelfField &&
            (transform.parentField == null || transform.parentField.go.activeInHierarchy);
        public Scene scene => new Scene(sceneData);

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            EngineLoop.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds required components first ([RequireComponent]); an active object's new
        /// MonoBehaviour gets Awake then OnEnable right away.</summary>
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
                if (!req.m_Type0.IsAbstract && !req.m_Type0.IsInterface && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            Component c = AddComponentRaw(type);
            if (c is MonoBehaviour mb) EngineLoop.RegisterBehaviour(mb);
            return c;
        }

        internal Component AddComponentRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        private IEnumerable<Component> Live() => components.Where(c => !c.destroyed);

        public T GetComponent<T>() => Live().OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => Live().FirstOrDefault(type.IsInstanceOfType);
        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }
        public T[] GetComponents<T>() => Live().OfType<T>().ToArray();

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject g in child.go.Tree(includeInactive)) yield return g;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
            => Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => parentField; set => SetParent(value, true); }
        public Transform root => parentField == null ? this : parentField.root;
        /// <summary>
        /// The enumerator walks a copy of the child list taken when it is created, so re-parenting
        /// children inside a foreach still visits every one of them; Unity's Transform enumerator
        /// reads the live child list by index, so there the same loop can skip children.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 position
        {
            get => parentField == null ? localPosition : parentField.TransformPoint(localPosition);
            set => localPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentField == null ? localRotation : parentField.rotation * localRotation;
            set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentField == null ? inParent : parentField.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentField == null ? p : parentField.InverseTransformPoint(p);
            Vector3 r = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(Div(r.x, localScale.x), Div(r.y, localScale.y), Div(r.z, localScale.z));
        }

        private static float Div(float a, float b) => b == 0 ? 0 : a / b;

        /// <summary>Re-parents; the object moves into the parent's scene (or becomes part of the prefab
        /// asset) and gets OnEnable/OnDisable if its active state changes.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (ReferenceEquals(newParent, parentField)) return;
            for (Transform t = newParent; t != null; t = t.parentField)
                if (ReferenceEquals(t, this)) throw new InvalidOperationException("Cannot parent a transform under itself.");
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            parentField?.children.Remove(this);
            parentField = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) { position = worldPos; rotation = worldRot; }
            if (newParent != null) EngineLoop.MoveTree(go, newParent.go.isPrefab, newParent.go.sceneData);
            EngineLoop.RefreshTree(go);
        }
    }
}
