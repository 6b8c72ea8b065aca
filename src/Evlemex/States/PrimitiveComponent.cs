namespace Evlemex.States
{
	/// <summary>
	/// A leaf component; subclasses override only the steps they need.
	/// </summary>
	public abstract class PrimitiveComponent : IComponent
	{
		//  METHODS

		public virtual void Initialize() { }

		public virtual void Deinitialize() { }

		public virtual void Tick() { }

		public virtual void FixedTick() { }
	}
}
