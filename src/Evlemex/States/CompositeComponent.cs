using System.Collections.Generic;

namespace Evlemex.States
{
	/// <summary>
	/// A state: components brought up and taken down together. A component is up from the moment
	/// its Initialize starts until it is deinitialized or disabled; only components that are up tick.
	/// </summary>
	public class CompositeComponent : IComponent
	{
		//  FIELDS

		private readonly List<IComponent> components = new List<IComponent>();
		private readonly List<IComponent> activeComponents = new List<IComponent>();

		//  METHODS

		public void AddComponent(IComponent component)
		{
			this.components.Add(component);
		}

		public virtual void Initialize()
		{
			// An index loop over this state's own list: it runs to the end even when a component
			// switches the root to another state meanwhile.
			for (int i = 0; i < this.components.Count; i++)
			{
				this.Activate(this.components[i]);
			}
		}

		public virtual void Deinitialize()
		{
			IComponent[] active = this.activeComponents.ToArray();
			this.activeComponents.Clear();

			foreach (IComponent component in active)
			{
				component.Deinitialize();
			}
		}

		public virtual void Tick()
		{
			foreach (IComponent component in this.activeComponents.ToArray())
			{
				if (this.activeComponents.Contains(component)) component.Tick();
			}
		}

		public virtual void FixedTick()
		{
			foreach (IComponent component in this.activeComponents.ToArray())
			{
				if (this.activeComponents.Contains(component)) component.FixedTick();
			}
		}

		public void EnableComponent<T>() where T : IComponent
		{
			foreach (IComponent component in this.components.ToArray())
			{
				if (component is T) this.Activate(component);
			}
		}

		public void DisableComponent<T>() where T : IComponent
		{
			foreach (IComponent component in this.activeComponents.ToArray())
			{
				if (component is T && this.activeComponents.Remove(component)) component.Deinitialize();
			}
		}

		/// <summary>
		/// Hands the components that are up to another state, which ticks and deinitializes them from now on.
		/// </summary>
		internal void MoveActiveComponentsTo(CompositeComponent state)
		{
			foreach (IComponent component in this.activeComponents)
			{
				this.components.Remove(component);
				state.components.Add(component);
				state.activeComponents.Add(component);
			}

			this.activeComponents.Clear();
		}

		private void Activate(IComponent component)
		{
			if (this.activeComponents.Contains(component)) return;

			this.activeComponents.Add(component);
			component.Initialize();
		}
	}
}
