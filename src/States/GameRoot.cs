/*
 * A Root specialized to GameStateFactory; its only code passes the container on to the base
 * constructor.
 */
using Zenject;

namespace Evlemex.OpenCoop.States
{
	public class GameRoot : Evlemex.States.Root<GameStateFactory>
	{
		//  PROPERTIES

		//  FIELDS

		// CONSTRUCTORS

		public GameRoot(DiContainer container) : base(container) { }


		//  METHODS
	}
}
