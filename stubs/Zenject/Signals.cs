// Stand-in for Zenject's signals: SignalBusInstaller binds a SignalBus in a container,
// DeclareSignal<T>() names the signal types it carries, and the bus subscribes, unsubscribes and fires
// them. Subscribing to or firing an undeclared signal throws, as does subscribing the same handler
// twice or unsubscribing a handler that is not subscribed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenject
{
    public static class SignalBusInstaller
    {
        public static void Install(DiContainer container) => container.Bind<SignalBus>().AsSingle();
    }

    public partial class DiContainer
    {
        private readonly HashSet<Type> declaredSignals = new HashSet<Type>();

        /// <summary>Lets the SignalBus of this container (or of a child) carry TSignal. The bus must be installed first.</summary>
        public void DeclareSignal<TSignal>() => DeclareSignal(typeof(TSignal));

        public void DeclareSignal(Type signalType)
        {
            if (!HasBinding(typeof(SignalBus)))
                throw new ZenjectException($"DeclareSignal<{signalType.Name}>: install the SignalBus (SignalBusInstaller.Install) first");
            declaredSignals.Add(signalType);
        }

        internal bool IsSignalDeclared(Type signalType)
        {
            for (DiContainer c = this; c != null; c = c.parent)
                if (c.declaredSignals.Contains(signalType)) return true;
            return false;
        }
    }

    public class SignalBus
    {
        private sealed class Subscription
        {
            public Delegate Handler;
            public Action<object> Invoke;
        }

        private readonly DiContainer container;
        private readonly Dictionary<Type, List<Subscription>> subscriptions = new Dictionary<Type, List<Subscription>>();

        public SignalBus(DiContainer container)
        {
            this.container = container;
        }

        public void Subscribe<TSignal>(Action<TSignal> callback) => Add(typeof(TSignal), callback, s => callback((TSignal)s));

        public void Unsubscribe<TSignal>(Action<TSignal> callback) => Remove(typeof(TSignal), callback);

        /// <summary>Calls the handlers of the signal's own type when that is declared, else of TSignal's.</summary>
        public void Fire<TSignal>(TSignal signal)
        {
            Type type = signal != null && container.IsSignalDeclared(signal.GetType()) ? signal.GetType() : typeof(TSignal);
            FireCore(type, signal);
        }

        private void FireCore(Type signalType, object signal)
        {
            Check(signalType, "fire");
            if (!subscriptions.TryGetValue(signalType, out List<Subscription> list)) return;
            foreach (Subscription s in list.ToArray())
                if (list.Contains(s)) s.Invoke(signal);
        }

        private void Add(Type signalType, Delegate handler, Action<object> invoke)
        {
            if (handler == null) throw new ArgumentNullException(nameof(handler));
            Check(signalType, "subscribe to");
            if (!subscriptions.TryGetValue(signalType, out List<Subscription> list))
                subscriptions[signalType] = list = new List<Subscription>();
            if (list.Any(s => s.Handler.Equals(handler)))
                throw new ZenjectException($"This handler is already subscribed to the signal '{signalType.Name}'");
            list.Add(new Subscription { Handler = handler, Invoke = invoke });
        }

        private void Remove(Type signalType, Delegate handler)
        {
            Check(signalType, "unsubscribe from");
            int i = subscriptions.TryGetValue(signalType, out List<Subscription> list) ? list.FindIndex(s => s.Handler.Equals(handler)) : -1;
            if (i < 0) throw new ZenjectException($"Unsubscribe: this handler is not subscribed to the signal '{signalType.Name}'");
            list.RemoveAt(i);
        }

        private void Check(Type signalType, string what)
        {
            if (!container.IsSignalDeclared(signalType))
                throw new ZenjectException($"Tried to {what} the undeclared signal '{DiContainer.Describe(signalType)}'");
        }
    }
}
