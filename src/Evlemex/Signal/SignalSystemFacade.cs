using System;

namespace Evlemex.Signal
{
	/// <summary>
	/// Forwards every call unchanged, so whatever rules the injected ISignalSystem keeps apply here
	/// too.
	/// </summary>
	public class SignalSystemFacade : ISignalSystemFacade
	{
		//  FIELDS

		private readonly ISignalSystem signalSystem;

		//  CONSTRUCTORS

		public SignalSystemFacade(ISignalSystem signalSystem)
		{
			this.signalSystem = signalSystem;
		}

		//  METHODS

		public void SubscribeSignal<T>(Action callback) where T : ICustomSignal
		{
			this.signalSystem.SubscribeSignal<T>(callback);
		}

		public void SubscribeSignal<T>(Action<T> callback) where T : ICustomSignal
		{
			this.signalSystem.SubscribeSignal<T>(callback);
		}

		public void UnsubscribeSignal<T>(Action callback) where T : ICustomSignal
		{
			this.signalSystem.UnsubscribeSignal<T>(callback);
		}

		public void UnsubscribeSignal<T>(Action<T> callback) where T : ICustomSignal
		{
			this.signalSystem.UnsubscribeSignal<T>(callback);
		}

		public void FireSignal<T>() where T : ICustomSignal, new()
		{
			this.signalSystem.FireSignal<T>();
		}

		public void FireSignal<T>(T signal) where T : ICustomSignal
		{
			this.signalSystem.FireSignal(signal);
		}
	}
}
