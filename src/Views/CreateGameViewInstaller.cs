/*
 * Binds the create-game listener contract to CreateGameController by resolve, and the view
 * contract to the scene's CreateGameView instance, passing viewMode to both.
 */
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop.Installer;
using UnityEngine;

namespace Evlemex.OpenCoop.Views
{
    public class CreateGameViewInstaller : BaseMonoBehaviourInstaller
    {
        [SerializeField]
        private CreateGameView createGameView;

        [SerializeField, Header("Views")]
        protected Mode viewMode;

        protected override void InstallSystem()
        {
            base.InstallSystem();

            BindContractAndSubstitutionWithModeFromResolve<ICreateGameListener, CreateGameController>(viewMode);
            BindContractAndSubstitutionWithModeFromInstance<ICreateGameView, CreateGameView>(viewMode, createGameView);
        }
    }
}
