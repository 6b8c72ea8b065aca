using System;
using System.Collections.Generic;
using Zenject;

namespace Evlemex.Signal
{
	/// <summary>
	/// Signals over Zenject's SignalBus. Each callback is subscribed once; unsubscribing one that
	/// is not subscribed does nothing.
	/// </summary>
	public class SignalSystem : ISignalSystem
	{
		//  FIELDS

		private readonly SignalBus signalBus;
		/// <summary>
		/// Keyed by signal type and the caller's delegate, so the wrapper made for a parameterless
		/// Action can be found again on unsubscribe. Delegates to the same method and target
		/// compare equal, so passing a method group twice still matches.
		/// </summary>
		private readonly Dictionary<(Type, Delegate), Delegate> handlers = new Dictionary<(Type, Delegate), Delegate>();

		//  CONSTRUCTORS

		public SignalSystem(SignalBus signalBus)
		{
			this.signalBus = signalBus;
		}

		//  METHODS

		public void SubscribeSignal<T>(Action callback) where T : ICustomSignal
		{
			// Each call makes a new wrapper lambda, so only the stored one can later be
			// unsubscribed from the bus.
			this.Subscribe<T>(callback, signal => callback());
		}

		public void SubscribeSignal<T>(Action<T> callback) where T : ICustomSignal
		{
			this.Subscribe<T>(callback, callback);
		}

		public void UnsubscribeSignal<T>(Action callback) where T : ICustomSignal
		{
			this.Unsubscribe<T>(callback);
		}

		public void UnsubscribeSignal<T>(Action<T> callback) where T : ICustomSignal
		{
			this.Unsubscribe<T>(callback);
		}

		public void FireSignal<T>() where T : ICustomSignal, new()
		{
			this.signalBus.Fire(new T());
		}

		public void FireSignal<T>(T signal) where T : ICustomSignal
		{
			this.signalBus.Fire(signal);
		}

		private void Subscribe<T>(Delegate callback, Action<T> handler)
		{
			// A second subscribe with the same type and callback is dropped here and never reaches
			// the bus.
			if (!this.handlers.TryAdd((typeof(T), callback), handler)) return;

			this.signalBus.Subscribe(handler);
		}

		private void Unsubscribe<T>(Delegate callback)
		{
			if (this.handlers.Remove((typeof(T), callback), out Delegate handler))
			{
				this.signalBus.Unsubscribe((Action<T>)handler);
			}
		}
	}
}
