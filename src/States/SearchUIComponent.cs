/*
 * Ties the search controller to this component's lifecycle. Initialize shows the view and
 * subscribes the found-signals; Deinitialize calls Dispose, which cancels both searches and hides
 * the view.
 */
using Evlemex.States;
using Evlemex.UI;

namespace Evlemex.OpenCoop.States
{
	public class SearchUIComponent : PrimitiveComponent
	{
		//  PROPERTIES

		//  FIELDS

		ISearchController searchController;

		//  CONSTRUCTORS
		
		public SearchUIComponent(ISearchController searchController)
		{
			this.searchController = searchController;
		}

		//  METHODS

		public override void Initialize()
		{
			this.searchController.Initialize();
		}

		public override void Deinitialize()
		{
			this.searchController.Dispose();
		}
	}
}
