/*
 * Binds the main menu listener contract to MainMenuController and the view contract to the
 * serialized MainMenuView instance, using the viewMode set in the inspector.
 */
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop.Installer;
using UnityEngine;

namespace Evlemex.OpenCoop.Views
{
    public class MianMenuViewInstaller : BaseMonoBehaviourInstaller
    {
        [SerializeField]
        private MainMenuView mainMenuView;

        [SerializeField, Header("Views")]
        protected Mode viewMode;

        protected override void InstallSystem()
        {
            base.InstallSystem();

            BindContractAndSubstitutionWithModeFromResolve<IMainMenuListener, MainMenuController>(viewMode);
            BindContractAndSubstitutionWithModeFromInstance<IMainMenuView, MainMenuView>(viewMode, mainMenuView);
        }
    }
}
