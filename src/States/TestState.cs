using Evlemex.States;

namespace Evlemex.OpenCoop.States
{
	/// <summary>
	/// Holds no logic and gets no components.
	/// </summary>
	public class TestState : CompositeComponent
	{
		//  PROPERTIES

		//  FIELDS

		//  CONSTRUCTORS

		//  METHODS
	}
}
