// Stand-in for Zenject's fluent binding syntax: Bind<T>().To<U>() / To(x => x.AllTypes().DerivingFrom<T>()),
// FromInstance, FromResolve, FromSubContainerResolve().ByMethod(...), AsSingle, NonLazy; and the binding record that produces the bound object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenject
{
    internal enum Source { New, Instance, Resolve, SubContainer, Factory }

    internal sealed class Binding
    {
        private static readonly HashSet<Binding> inProgress = new HashSet<Binding>();

        public readonly DiContainer Owner;
        public readonly Type[] Contracts;
        public Source Source = Source.New;
        public Type Concrete;
        public Action<ConventionSelectTypesBinder> Convention;
        public object Instance;
        public Action<DiContainer> SubContainerMethod;
        public Func<DiContainer, object> Factory;
        public bool Single, NonLazy, Weak;

        private Type[] conventionTypes;
        private DiContainer subContainer;
        private object cached;
        private bool hasCached;

        public Binding(DiContainer owner, Type[] contracts)
        {
            Owner = owner;
            Contracts = contracts;
        }

        /// <summary>One object for a resolve of the contract (a convention binding gives its first type).</summary>
        public object Get(Type contract)
        {
            switch (Source)
            {
                case Source.Instance:
                    return Instance;
                case Source.Resolve:
                    return Guard(() => Owner.Resolve(Concrete ?? contract));
                case Source.SubContainer:
                    return Guard(() =>
                    {
                        DiContainer sub = subContainer;
                        if (sub == null)
                        {
                            // The child shares the owner's lifecycle lists, so its IInitializable,
                            // ITickable and IDisposable objects are called by the owning context;
                            // in Zenject a ByMethod sub-container's own kernel runs only when
                            // WithKernel is added.
                            sub = Owner.CreateSubContainer();
                            SubContainerMethod(sub);
                            sub.CompleteInstall(null);
                            if (Single) subContainer = sub;
                        }
                        return sub.Resolve(contract);
                    });
                case Source.Factory:
                    if (Single && hasCached) return cached;
                    return Guard(() =>
                    {
                        object made = Factory(Owner);
                        if (Single) { cached = made; hasCached = true; }
                        Owner.Lifecycle.Add(made);
                        return made;
                    });
                default:
                    // A convention binding gives only the first matched type here, in ordinal
                    // order of full name; Zenject binds every matched type, so a single resolve
                    // with several matches throws there and ResolveAll returns each of them.
                    return New(ConcreteTypes(contract)[0]);
            }
        }

        private object New(Type type)
        {
            if (Single && Owner.singletons.TryGetValue(type, out object single)) return single;
            return Guard(() =>
            {
                object made = Owner.Construct(type, null, o => { if (Single) Owner.singletons[type] = o; });
                // Every object built here joins the lifecycle by the interfaces it implements,
                // whether or not it is bound to them; Zenject calls Initialize, Tick and Dispose
                // only on objects bound to those interfaces, as BindInterfacesTo does.
                Owner.Lifecycle.Add(made);
                return made;
            });
        }

        private Type[] ConcreteTypes(Type contract)
        {
            if (Convention == null) return new[] { Concrete ?? contract };
            if (conventionTypes == null)
            {
                var select = new ConventionSelectTypesBinder();
                Convention(select);
                conventionTypes = select.Filter.Find(Contracts);
                if (conventionTypes.Length == 0)
                    throw new ZenjectException($"No concrete type of the loaded assemblies derives from '{DiContainer.Describe(select.Filter.Base ?? contract)}' (bound to '{DiContainer.Describe(contract)}')");
            }
            return conventionTypes;
        }

        private object Guard(Func<object> produce)
        {
            if (!inProgress.Add(this))
                throw new ZenjectException($"Circular dependency: the binding of '{string.Join(", ", Contracts.Select(DiContainer.Describe))}' needs itself");
            try { return produce(); }
            finally { inProgress.Remove(this); }
        }
    }

    public class Binder
    {
        internal readonly Binding binding;

        internal Binder(Binding binding) { this.binding = binding; }

        public Binder To<TConcrete>() => To(typeof(TConcrete));

        public Binder To(Type concrete)
        {
            foreach (Type c in binding.Contracts)
                if (!c.IsAssignableFrom(concrete))
                    throw new ZenjectException($"'{DiContainer.Describe(concrete)}' cannot be bound to '{DiContainer.Describe(c)}'");
            binding.Concrete = concrete;
            return this;
        }

        /// <summary>Convention binding: the concrete types the selection names (e.g. x.AllTypes().DerivingFrom&lt;T&gt;()).</summary>
        public Binder To(Action<ConventionSelectTypesBinder> selectTypes)
        {
            binding.Convention = selectTypes;
            return this;
        }

        public Binder FromInstance(object instance)
        {
            if (instance != null)
                foreach (Type c in binding.Contracts)
                    if (!c.IsInstanceOfType(instance))
                        throw new ZenjectException($"The instance '{instance}' is not a '{DiContainer.Describe(c)}'");
            binding.Source = Source.Instance;
            binding.Instance = instance;
            binding.Owner.instancesToInject.Add(instance);
            return this;
        }

        /// <summary>Resolves the concrete type (To&lt;U&gt;, else the contract) from this container or its parents.</summary>
        public Binder FromResolve()
        {
            binding.Source = Source.Resolve;
            return this;
        }

        public SubContainerBinder FromSubContainerResolve() => new SubContainerBinder(this);

        public Binder AsSingle()
        {
            binding.Single = true;
            return this;
        }

        /// <summary>Built as soon as its container has finished installing.</summary>
        public Binder NonLazy()
        {
            binding.NonLazy = true;
            return this;
        }
    }

    public class SubContainerBinder
    {
        private readonly Binder binder;

        internal SubContainerBinder(Binder binder) { this.binder = binder; }

        /// <summary>On first resolve a child container is made, installMethod installs into it and the
        /// contract is resolved from it (AsSingle keeps that child for later resolves).</summary>
        public Binder ByMethod(Action<DiContainer> installMethod)
        {
            binder.binding.Source = Source.SubContainer;
            binder.binding.SubContainerMethod = installMethod ?? throw new ArgumentNullException(nameof(installMethod));
            return binder;
        }
    }

    public class ConventionSelectTypesBinder
    {
        internal readonly ConventionFilterTypesBinder Filter = new ConventionFilterTypesBinder();

        /// <summary>The types of every assembly loaded in the AppDomain.</summary>
        public ConventionFilterTypesBinder AllTypes() => Filter;
    }

    public class ConventionFilterTypesBinder
    {
        internal Type Base;

        /// <summary>Keeps the concrete classes deriving from (or implementing) T, T itself excluded.</summary>
        public ConventionFilterTypesBinder DerivingFrom<T>()
        {
            Base = typeof(T);
            return this;
        }

        internal Type[] Find(Type[] contracts)
        {
            var found = new List<Type>();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic) continue;
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                found.AddRange(types.Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t != Base
                    && (Base == null || Base.IsAssignableFrom(t)) && contracts.All(c => c.IsAssignableFrom(t))));
            }
            return found.OrderBy(t => t.FullName, StringComparer.Ordinal).ToArray();
        }
    }
}
