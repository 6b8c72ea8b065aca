/*
 * Forwards each call unchanged to the injected IRoot. The same generic constraints are repeated
 * here: CreateNewState takes a factory type producing a CompositeComponent, and EnableComponent
 * and DisableComponent take component types.
 */
using Evlemex.States;
using Zenject;

namespace Evlemex.OpenCoop.States
{
	public class RootFacade : IRootFacade
    {
		//  PROPERTIES

		//  FIELDS

		private IRoot root;

		//  METHODS

		/// <summary>
		/// RootFacade Constructor
		/// </summary>
		/// <param name="root"> Root Interface</param>
		public RootFacade(IRoot root)
		{
			this.root = root;
		}

		public void CreateNewState<T>() where T :  IFactory<CompositeComponent>
		{
			this.root.CreateNewState<T>();
		}

		public void EnableComponent<T>() where T : IComponent 
		{
			this.root.EnableComponent<T>();
		}

		public void DisableComponent<T>() where T : IComponent 
		{
			this.root.DisableComponent<T>();
		}
	}
}
