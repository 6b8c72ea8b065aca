using System;

namespace Evlemex.Signal
{
	/// <summary>
	/// Signals are addressed by type T; SignalSystem implements this over Zenject's SignalBus.
	/// </summary>
	public interface ISignalSystem
	{
		//  METHODS

		void SubscribeSignal<T>(Action callback) where T : ICustomSignal;

		void SubscribeSignal<T>(Action<T> callback) where T : ICustomSignal;

		void UnsubscribeSignal<T>(Action callback) where T : ICustomSignal;

		void UnsubscribeSignal<T>(Action<T> callback) where T : ICustomSignal;

		void FireSignal<T>() where T : ICustomSignal, new();

		void FireSignal<T>(T signal) where T : ICustomSignal;
	}
}
