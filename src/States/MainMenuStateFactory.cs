/*
 * Builds the main menu state. The main menu UI component is always added; the invitation UI
 * component is added only outside batch mode, so a headless run skips invitations. Every component
 * comes from the container so its dependencies are injected.
 */
using Evlemex.States;
using UnityEngine;
using Zenject;

namespace Evlemex.OpenCoop.States
{
	public class MainMenuStateFactory : StateFactory
	{
		//  PROPERTIES

		//  FIELDS

		//  CONSTRUCTORS

		public MainMenuStateFactory(DiContainer container) : base(container)
		{
		}

		//  METHODS

		public override CompositeComponent Create()
        {
			state = this.container.Instantiate<MainMenuState>();

			state.AddComponent(this.container.Instantiate<MainMenuUIComponent>());

			if (!Application.isBatchMode)
            {
				state.AddComponent(this.container.Instantiate<InvitationUIComponent>());
			}

			return state;
		}
	}
}
