/*
 * Binds the PlayFab server listener contract to PlayFabServerController by resolve, and the view
 * contract to the serialized PlayFabServerView, both with the inspector-chosen viewMode.
 */
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop.Installer;
using UnityEngine;

namespace Evlemex.OpenCoop.Views
{
    public class PlayFabServerViewInstaller : BaseMonoBehaviourInstaller
    {
        [SerializeField]
        private PlayFabServerView serverView;

        [SerializeField, Header("Views")]
        protected Mode viewMode;

        protected override void InstallSystem()
        {
            base.InstallSystem();

            BindContractAndSubstitutionWithModeFromResolve<IPlayFabServerListener, PlayFabServerController>(viewMode);
            BindContractAndSubstitutionWithModeFromInstance<IPlayFabServerView, PlayFabServerView>(viewMode, serverView);
        }
    }
}
