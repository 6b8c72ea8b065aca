using Evlemex.States;

namespace Evlemex.OpenCoop.States
{
	/// <summary>
	/// Holds no logic; GameStateFactory fills it with components.
	/// </summary>
	public class GameState : CompositeComponent
	{
		//  PROPERTIES

		//  FIELDS

		//  CONSTRUCTORS

		//  METHODS
	}
}
