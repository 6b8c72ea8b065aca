using Evlemex.States;

namespace Evlemex.OpenCoop.States
{
	/// <summary>
	/// Holds no logic; PlayFabServerStateFactory fills it with components.
	/// </summary>
	public class PlayFabServerState : CompositeComponent
	{
		//  PROPERTIES

		//  FIELDS

		//  CONSTRUCTORS

		//  METHODS
	}
}
