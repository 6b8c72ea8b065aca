/*
 * A Root specialized to MainMenuStateFactory; its only code passes the container on to the base
 * constructor.
 */
using Zenject;

namespace Evlemex.OpenCoop.States
{
	public class MainMenuRoot : Evlemex.States.Root<MainMenuStateFactory>
	{
		//  PROPERTIES

		//  FIELDS

		//	CONSTRUCTORS

		public MainMenuRoot(DiContainer container) : base(container) { }

		//  METHODS
	}
}
