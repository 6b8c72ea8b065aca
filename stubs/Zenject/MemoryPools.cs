// Stand-in for Zenject's MonoMemoryPool<T> / MonoMemoryPool<TParam, T> and
// BindMemoryPool<TItem, TPool>().WithInitialSize(n).FromComponentInNewPrefab(prefab).UnderTransform(t):
// items are clones of the prefab under the transform, injected while inactive, shown on Spawn
// (then Reinitialize) and hidden again on Despawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public partial class DiContainer
    {
        /// <summary>Binds TPool as a single, built (with its initial items) when the container finishes installing.</summary>
        public MemoryPoolBinder BindMemoryPool<TItem, TPool>()
            where TItem : Component
            where TPool : MonoMemoryPoolBase<TItem>
        {
            Binder b = Bind(typeof(TPool)).AsSingle().NonLazy();
            var poolBinder = new MemoryPoolBinder(b.binding);
            b.binding.Source = Source.Factory;
            b.binding.Factory = c =>
            {
                var pool = (TPool)c.Instantiate(typeof(TPool));
                pool.Setup(c, poolBinder.prefab, poolBinder.parent, poolBinder.initialSize);
                return pool;
            };
            return poolBinder;
        }
    }

    public class MemoryPoolBinder : Binder
    {
        internal Object prefab;
        internal Transform parent;
        internal int initialSize;

        internal MemoryPoolBinder(Binding binding) : base(binding) { }

        public MemoryPoolBinder WithInitialSize(int size)
        {
            initialSize = Math.Max(0, size);
            return this;
        }

        /// <summary>prefab is a GameObject or one of its components; each item is a clone of its GameObject.</summary>
        public MemoryPoolBinder FromComponentInNewPrefab(Object prefab)
        {
            this.prefab = prefab;
            return this;
        }

        public MemoryPoolBinder UnderTransform(Transform parent)
        {
            this.parent = parent;
            return this;
        }
    }

    public abstract class MonoMemoryPoolBase<TValue> where TValue : Component
    {
        private readonly List<TValue> active = new List<TValue>();
        private readonly Stack<TValue> inactive = new Stack<TValue>();
        private DiContainer container;
        private GameObject prefab;
        private Transform parent;

        internal void Setup(DiContainer container, Object prefab, Transform parent, int initialSize)
        {
            this.container = container;
            this.prefab = prefab as GameObject ?? (prefab as Component)?.gameObject;
            if (this.prefab == null) throw new ZenjectException($"{GetType().Name}: FromComponentInNewPrefab needs a prefab");
            this.parent = parent;
            for (int i = 0; i < initialSize; i++) inactive.Push(Create());
        }

        private TValue Create()
        {
            bool wasActive = prefab.activeSelf;
            prefab.SetActive(false);
            GameObject clone;
            try { clone = parent != null ? Object.Instantiate(prefab, parent) : Object.Instantiate(prefab); }
            finally { prefab.SetActive(wasActive); }
            foreach (MonoBehaviour mb in clone.GetComponentsInChildren<MonoBehaviour>(true)) container.Inject(mb);
            TValue item = clone.GetComponent<TValue>()
                ?? throw new ZenjectException($"{GetType().Name}: the prefab '{prefab.name}' has no {typeof(TValue).Name}");
            OnCreated(item);
            return item;
        }

        protected TValue GetItem()
        {
            TValue item = null;
            while (inactive.Count > 0 && item == null) item = inactive.Pop();   // skips destroyed ones
            if (item == null) item = Create();
            active.Add(item);
            OnSpawned(item);
            return item;
        }

        public void Despawn(TValue item)
        {
            if (!active.Remove(item))
                throw new ZenjectException($"{GetType().Name}: Despawn of an item that is not spawned from this pool");
            OnDespawned(item);
            inactive.Push(item);
        }

        /// <summary>Despawns every spawned item, then destroys all items the pool holds.</summary>
        public void Clear()
        {
            // Zenject's Clear only destroys the inactive items and leaves spawned ones alone; this
            // stub despawns the spawned ones first, so they are destroyed too.
            foreach (TValue item in active.ToArray()) Despawn(item);
            while (inactive.Count > 0)
            {
                TValue item = inactive.Pop();
                if (item != null) OnDestroyed(item);
            }
        }

        protected virtual void OnCreated(TValue item) => item.gameObject.SetActive(false);
        protected virtual void OnSpawned(TValue item) => item.gameObject.SetActive(true);
        /// <summary>
        /// Only hides the item here; Zenject's MonoMemoryPool also puts a despawned item back under
        /// the parent it had when created.
        /// </summary>
        protected virtual void OnDespawned(TValue item) => item.gameObject.SetActive(false);
        protected virtual void OnDestroyed(TValue item) => Object.Destroy(item.gameObject);
    }

    public class MonoMemoryPool<TValue> : MonoMemoryPoolBase<TValue> where TValue : Component
    {
        public TValue Spawn()
        {
            TValue item = GetItem();
            Reinitialize(item);
            return item;
        }

        protected virtual void Reinitialize(TValue item) { }
    }

    public class MonoMemoryPool<TParam, TValue> : MonoMemoryPoolBase<TValue> where TValue : Component
    {
        public TValue Spawn(TParam param)
        {
            TValue item = GetItem();
            Reinitialize(param, item);
            return item;
        }

        protected virtual void Reinitialize(TParam param, TValue item) { }
    }
}
