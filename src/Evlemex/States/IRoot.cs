using Zenject;

namespace Evlemex.States
{
	/// <summary>
	/// The state machine of a scene: one current state at a time.
	/// </summary>
	public interface IRoot
	{
		//  METHODS

		void CreateNewState<T>() where T : IFactory<CompositeComponent>;

		void CompleteCurrentState();

		void EnableComponent<T>() where T : IComponent;

		void DisableComponent<T>() where T : IComponent;
	}
}
