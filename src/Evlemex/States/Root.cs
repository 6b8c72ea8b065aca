using System;
using Zenject;

namespace Evlemex.States
{
	/// <summary>
	/// Runs one state at a time: TFactory's state first, then the states the controllers ask for.
	/// Ticks the current state and takes it down when the scene's context goes.
	/// </summary>
	public abstract class Root<TFactory> : IRoot, IInitializable, ITickable, IFixedTickable, IDisposable
		where TFactory : IFactory<CompositeComponent>
	{
		//  FIELDS

		private readonly DiContainer container;
		private CompositeComponent currentState;

		//  CONSTRUCTORS

		protected Root(DiContainer container)
		{
			this.container = container;
		}

		//  METHODS

		public void Initialize()
		{
			this.CreateNewState<TFactory>();
		}

		public void CreateNewState<T>() where T : IFactory<CompositeComponent>
		{
			this.CompleteCurrentState();

			CompositeComponent state = this.container.Instantiate<T>().Create();
			this.currentState = state;
			state.Initialize();

			// A component switched states while this one was coming up: the components that came up
			// after the switch live on under the state now current (or go down if none is).
			if (this.currentState != state)
			{
				if (this.currentState != null) state.MoveActiveComponentsTo(this.currentState);
				else state.Deinitialize();
			}
		}

		public void CompleteCurrentState()
		{
			CompositeComponent state = this.currentState;
			this.currentState = null;
			state?.Deinitialize();
		}

		public void EnableComponent<T>() where T : IComponent
		{
			this.currentState?.EnableComponent<T>();
		}

		public void DisableComponent<T>() where T : IComponent
		{
			this.currentState?.DisableComponent<T>();
		}

		public void Tick()
		{
			this.currentState?.Tick();
		}

		public void FixedTick()
		{
			this.currentState?.FixedTick();
		}

		public void Dispose()
		{
			this.CompleteCurrentState();
		}
	}
}
