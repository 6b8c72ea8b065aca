using Evlemex.States;
using UnityEngine;

namespace Evlemex.OpenCoop.States
{
	/// <summary>
	/// Holds no logic; CreateGameStateFactory fills it with components.
	/// </summary>
	public class CreateGameState : CompositeComponent
	{
		//  PROPERTIES

		//  FIELDS

		//  CONSTRUCTORS

		//  METHODS
	}
}
