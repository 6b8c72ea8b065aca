/*
 * A Root specialized to LobbyStateFactory; its only code passes the container on to the base
 * constructor.
 */
using Zenject;

namespace Evlemex.OpenCoop.States
{
	public class LobbyRoot : Evlemex.States.Root<LobbyStateFactory>
	{
		//  PROPERTIES

		//  FIELDS

		//	CONSTRUCTORS

		public LobbyRoot(DiContainer container) : base(container) { }

		//  METHODS
	}
}
