/*
 * Binds the game view contract to the scene's GameView and the listener contract to
 * GameController, passing the inspector-chosen viewMode to each binding helper.
 */
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop.Installer;
using UnityEngine;

namespace Evlemex.OpenCoop.Views
{
    public class GameViewInstaller : BaseMonoBehaviourInstaller
    {
        [SerializeField]
        private GameView gameView;

        [SerializeField, Header("Views")]
        protected Mode viewMode;

        protected override void InstallSystem()
        {
            base.InstallSystem();

            BindContractAndSubstitutionWithModeFromInstance<IGameView, GameView>(viewMode, gameView);
            BindContractAndSubstitutionWithModeFromResolve<IGameListener, GameController>(viewMode);
        }
    }
}
