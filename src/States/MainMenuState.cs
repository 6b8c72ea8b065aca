using Evlemex.States;

namespace Evlemex.OpenCoop.States
{
	/// <summary>
	/// Holds no logic; MainMenuStateFactory fills it with components.
	/// </summary>
	public class MainMenuState : CompositeComponent
	{
		//  PROPERTIES

		//  FIELDS

		//  CONSTRUCTORS

		//  METHODS
	}
}
