/*
 * Builds the search state from a SearchUIComponent and a TimerSystemComponent. The search
 * countdown that SearchController starts is advanced by that timer component calling UpdateTimer.
 */
using Evlemex.States;
using Zenject;

namespace Evlemex.OpenCoop.States
{
	public class SearchStateFactory : StateFactory
	{
		//  PROPERTIES
		//  FIELDS

		//  CONSTRUCTORS

		public SearchStateFactory(DiContainer container) : base(container)
		{
		}

		//  METHODS

		public override CompositeComponent Create()
		{
			state = this.container.Instantiate<SearchState>();
			state.AddComponent(this.container.Instantiate<SearchUIComponent>());
			state.AddComponent(this.container.Instantiate<TimerSystemComponent>());

			return state;
		}
	}
}
