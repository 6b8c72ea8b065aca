// Stand-in for Zenject: the [Inject] attribute, the lifecycle interfaces a context calls
// (IInitializable, ITickable, IFixedTickable; disposal uses System.IDisposable), IFactory and the
// container's exception type.
using System;

namespace Zenject
{
    /// <summary>Marks a field, property, method or constructor the container fills (any access).</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method
        | AttributeTargets.Constructor | AttributeTargets.Parameter)]
    public class InjectAttribute : Attribute
    {
    }

    /// <summary>Initialize runs from the owning context's Start.</summary>
    public interface IInitializable
    {
        void Initialize();
    }

    /// <summary>Tick runs from the owning context's Update.</summary>
    public interface ITickable
    {
        void Tick();
    }

    /// <summary>FixedTick runs from the owning context's FixedUpdate.</summary>
    public interface IFixedTickable
    {
        void FixedTick();
    }

    public interface IFactory
    {
    }

    public interface IFactory<TValue> : IFactory
    {
        TValue Create();
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message) { }
        public ZenjectException(string message, Exception inner) : base(message, inner) { }
    }
}
