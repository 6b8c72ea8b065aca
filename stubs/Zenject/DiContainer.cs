// Stand-in for Zenject's DiContainer: bindings, resolution through parent containers, constructor
// and [Inject] member injection (fields, properties, methods of any access, base classes first),
// lazily built sub-containers, and the lifecycle lists (IInitializable, ITickable, IFixedTickable,
// IDisposable) of what the container creates, which the owning context calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Zenject
{
    public partial class DiContainer
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, List<MemberInfo>> plans = new Dictionary<Type, List<MemberInfo>>();
        private static readonly List<Type> building = new List<Type>();   // for error messages

        private readonly DiContainer parent;
        internal readonly List<Binding> bindings = new List<Binding>();
        internal readonly Dictionary<Type, object> singletons = new Dictionary<Type, object>();
        internal readonly List<object> instancesToInject = new List<object>();
        internal readonly Lifecycle Lifecycle;

        public DiContainer() : this(null) { }

        /// <summary>A container whose lookups fall back to parentContainer; it has its own lifecycle lists.</summary>
        public DiContainer(DiContainer parentContainer) : this(parentContainer, new Lifecycle()) { }

        private DiContainer(DiContainer parentContainer, Lifecycle lifecycle)
        {
            parent = parentContainer;
            Lifecycle = lifecycle;
        }

        /// <summary>A child of this container that shares its lifecycle lists (its context calls them).</summary>
        internal DiContainer CreateSubContainer() => new DiContainer(this, Lifecycle);

        // ---------------- binding ----------------

        public Binder Bind<TContract>() => Bind(typeof(TContract));

        public Binder Bind(params Type[] contractTypes)
        {
            if (contractTypes == null || contractTypes.Length == 0) throw new ZenjectException("Bind needs at least one contract type");
            var b = new Binding(this, contractTypes);
            bindings.Add(b);
            return new Binder(b);
        }

        /// <summary>Binds the instance as T (FromInstance); it is injected when the container finishes installing.</summary>
        public Binder BindInstance<T>(T instance) => Bind(typeof(T)).FromInstance(instance);

        public Binder BindInterfacesAndSelfTo<T>() => Bind(typeof(T).GetInterfaces().Prepend(typeof(T)).ToArray()).To(typeof(T));

        /// <summary>What a ZenjectBinding does: the instance as its own type, and as each of its
        /// interfaces wherever no other binding (here or in a parent) claims that interface.</summary>
        internal void BindComponent(object instance)
        {
            Bind(instance.GetType()).FromInstance(instance);
            Type[] interfaces = instance.GetType().GetInterfaces();
            if (interfaces.Length > 0) Bind(interfaces).FromInstance(instance).binding.Weak = true;
        }

        internal bool HasBinding(Type contract)
        {
            for (DiContainer c = this; c != null; c = c.parent)
                if (c.bindings.Any(b => b.Contracts.Contains(contract))) return true;
            return false;
        }

        // ---------------- resolving ----------------

        public T Resolve<T>() => (T)Resolve(typeof(T));
        public object Resolve(Type contract) => ResolveCore(contract, false, out _);

        internal object ResolveCore(Type contract, bool optional, out bool found)
        {
            found = true;
            if (contract == typeof(DiContainer)) return this;
            Binding b = Find(contract, false) ?? Find(contract, true);
            if (b != null) return b.Get(contract);
            found = false;
            if (optional) return null;
            throw new ZenjectException($"Unable to resolve '{Describe(contract)}'" + Path());
        }

        private Binding Find(Type contract, bool weak)
        {
            for (DiContainer c = this; c != null; c = c.parent)
            {
                List<Binding> matches = c.bindings.Where(b => b.Weak == weak && b.Contracts.Contains(contract)).ToList();
                if (matches.Count > 1)
                    throw new ZenjectException($"Found {matches.Count} bindings for '{Describe(contract)}' where one was expected" + Path());
                if (matches.Count == 1) return matches[0];
            }
            return null;
        }

        // ---------------- creating and injecting ----------------

        public T Instantiate<T>(params object[] extraArgs) => (T)Instantiate(typeof(T), extraArgs);

        /// <summary>Builds type with its constructor of most parameters (or the [Inject] one), each
        /// taken from extraArgs by type or resolved, then fills its [Inject] members.</summary>
        public object Instantiate(Type type, params object[] extraArgs) => Construct(type, extraArgs, null);

        /// <summary>Fills obj's [Inject] fields, properties and methods from this container.</summary>
        public void Inject(object obj) => InjectMembers(obj, new List<object>());

        internal object Construct(Type type, object[] extraArgs, Action<object> onConstructed)
        {
            if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
                throw new ZenjectException($"Cannot instantiate '{Describe(type)}': it is abstract" + Path());
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
                throw new ZenjectException($"Cannot construct the Unity object '{Describe(type)}': bind an instance of it (FromInstance, ZenjectBinding)" + Path());
            var extras = new List<object>((extraArgs ?? new object[0]).Where(a => a != null));
            building.Add(type);
            try
            {
                ConstructorInfo ctor = PickConstructor(type);
                object obj;
                if (ctor == null) obj = Activator.CreateInstance(type);
                else
                {
                    ParameterInfo[] ps = ctor.GetParameters();
                    var args = new object[ps.Length];
                    for (int i = 0; i < ps.Length; i++)
                    {
                        args[i] = Supply(ps[i].ParameterType, ps[i].HasDefaultValue, extras, out bool found);
                        if (!found && ps[i].HasDefaultValue) args[i] = ps[i].DefaultValue;
                    }
                    obj = Call(() => ctor.Invoke(args));
                }
                onConstructed?.Invoke(obj);
                InjectMembers(obj, extras);
                return obj;
            }
            finally
            {
                building.RemoveAt(building.Count - 1);
            }
        }

        private static ConstructorInfo PickConstructor(Type type)
        {
            ConstructorInfo[] all = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ConstructorInfo marked = all.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute)));
            if (marked != null) return marked;
            return all.Where(c => c.IsPublic).OrderByDescending(c => c.GetParameters().Length).FirstOrDefault()
                ?? all.OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
        }

        private object Supply(Type type, bool optional, List<object> extras, out bool found)
        {
            int k = extras.FindIndex(type.IsInstanceOfType);
            if (k < 0) return ResolveCore(type, optional, out found);
            found = true;
            object value = extras[k];
            extras.RemoveAt(k);
            return value;
        }

        private void InjectMembers(object obj, List<object> extras)
        {
            if (obj == null) return;
            List<MemberInfo> plan = PlanFor(obj.GetType());
            if (plan.Count == 0) return;
            building.Add(obj.GetType());
            try
            {
                foreach (MemberInfo m in plan)
                {
                    switch (m)
                    {
                        case FieldInfo f:
                        {
                            f.SetValue(obj, Supply(f.FieldType, false, extras, out _));
                            break;
                        }
                        case PropertyInfo p:
                        {
                            p.SetMethod.Invoke(obj, new[] { Supply(p.PropertyType, false, extras, out _) });
                            break;
                        }
                        case MethodInfo method:
                        {
                            ParameterInfo[] ps = method.GetParameters();
                            var args = new object[ps.Length];
                            for (int i = 0; i < ps.Length; i++)
                            {
                                args[i] = Supply(ps[i].ParameterType, ps[i].HasDefaultValue, extras, out bool found);
                                if (!found && ps[i].HasDefaultValue) args[i] = ps[i].DefaultValue;
                            }
                            Call(() => method.Invoke(obj, args));
                            break;
                        }
                    }
                }
            }
            finally
            {
                building.RemoveAt(building.Count - 1);
            }
        }

        /// <summary>The [Inject] members of a type: fields and properties (base classes first), then
        /// methods (base classes first; an overridden [Inject] method only once).</summary>
        private static List<MemberInfo> PlanFor(Type type)
        {
            lock (plans)
            {
                if (plans.TryGetValue(type, out List<MemberInfo> plan)) return plan;
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
                plan = new List<MemberInfo>();
                foreach (Type t in chain)
                {
                    plan.AddRange(t.GetFields(Members).Where(f => f.IsDefined(typeof(InjectAttribute))));
                    plan.AddRange(t.GetProperties(Members).Where(p => p.IsDefined(typeof(InjectAttribute)) && p.SetMethod != null));
                }
                var seen = new HashSet<MethodInfo>();
                foreach (Type t in chain)
                    foreach (MethodInfo m in t.GetMethods(Members).Where(m => m.IsDefined(typeof(InjectAttribute))))
                        if (seen.Add(m.GetBaseDefinition())) plan.Add(m);
                plans[type] = plan;
                return plan;
            }
        }

        private static object Call(Func<object> invoke)
        {
            try { return invoke(); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        // ---------------- finishing an install ----------------

        /// <summary>Injects the given scene objects and every instance bound here (each once), then
        /// builds the NonLazy bindings and those bound to a lifecycle interface.</summary>
        internal void CompleteInstall(IEnumerable<object> sceneObjects)
        {
            var done = new HashSet<object>(ReferenceEqualityComparer.Instance);
            foreach (object o in sceneObjects ?? Enumerable.Empty<object>())
                if (done.Add(o)) Inject(o);
            for (int i = 0; i < instancesToInject.Count; i++)
            {
                object o = instancesToInject[i];
                if (o != null && done.Add(o)) Inject(o);
                // Each bound instance joins the lifecycle as well, even one bound only as its own
                // type; in Zenject an instance is initialized, ticked or disposed only when it is
                // bound to that lifecycle interface.
                Lifecycle.Add(o);
            }
            instancesToInject.Clear();
            foreach (Binding b in bindings.ToList())
                if (b.NonLazy || b.Contracts.Any(Lifecycle.IsLifecycleType)) b.Get(b.Contracts[0]);
        }

        internal static string Describe(Type t)
        {
            if (!t.IsGenericType) return t.FullName ?? t.Name;
            string name = t.GetGenericTypeDefinition().FullName;
            return name.Substring(0, name.IndexOf('`')) + "<" + string.Join(", ", t.GetGenericArguments().Select(Describe)) + ">";
        }

        private static string Path()
            => building.Count == 0 ? "" : " while building " + string.Join(" -> ", building.Select(t => t.Name));
    }

    /// <summary>The objects a context calls: Initialize once (from its Start; later arrivals at once),
    /// Tick, FixedTick, and Dispose in reverse order when the context goes.</summary>
    internal sealed class Lifecycle
    {
        private readonly HashSet<object> known = new HashSet<object>(ReferenceEqualityComparer.Instance);
        private readonly List<IInitializable> initializables = new List<IInitializable>();
        private readonly List<ITickable> tickables = new List<ITickable>();
        private readonly List<IFixedTickable> fixedTickables = new List<IFixedTickable>();
        private readonly List<IDisposable> disposables = new List<IDisposable>();
        private bool initialized, disposed;

        internal static bool IsLifecycleType(Type t)
            => t == typeof(IInitializable) || t == typeof(ITickable) || t == typeof(IFixedTickable) || t == typeof(IDisposable);

        public void Add(object o)
        {
            if (o == null || disposed || !known.Add(o)) return;
            if (o is ITickable t) tickables.Add(t);
            if (o is IFixedTickable f) fixedTickables.Add(f);
            if (o is IDisposable d) disposables.Add(d);
            if (o is IInitializable i)
            {
                initializables.Add(i);
                if (initialized) i.Initialize();
            }
        }

        public void Initialize()
        {
            if (initialized || disposed) return;
            try
            {
                for (int i = 0; i < initializables.Count; i++) initializables[i].Initialize();
            }
            finally
            {
                initialized = true;   // ticking goes on even when an Initialize threw
            }
        }

        public void Tick()
        {
            if (!initialized || disposed) return;
            foreach (ITickable t in tickables.ToArray()) t.Tick();
        }

        public void FixedTick()
        {
            if (!initialized || disposed) return;
            foreach (IFixedTickable t in fixedTickables.ToArray()) t.FixedTick();
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            for (int i = disposables.Count - 1; i >= 0; i--) disposables[i].Dispose();
        }
    }
}
