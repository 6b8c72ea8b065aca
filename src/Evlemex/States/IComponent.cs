namespace Evlemex.States
{
	/// <summary>
	/// A part of a state: brought up, ticked while up, and taken down again.
	/// </summary>
	public interface IComponent
	{
		//  METHODS

		void Initialize();

		void Deinitialize();

		void Tick();

		void FixedTick();
	}
}
