using Evlemex.States;

namespace Evlemex.OpenCoop.States
{
	/// <summary>
	/// Holds no logic; SearchStateFactory fills it with components.
	/// </summary>
	public class SearchState : CompositeComponent
	{
		//  PROPERTIES

		//  FIELDS

		//  CONSTRUCTORS

		//  METHODS
	}
}
