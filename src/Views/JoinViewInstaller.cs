/*
 * Binds the join view contract to the scene's JoinView and the join listener to JoinController,
 * passing the same inspector-chosen viewMode to both helpers.
 */
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop.Installer;
using UnityEngine;

namespace Evlemex.OpenCoop.Views
{
    public class JoinViewInstaller : BaseMonoBehaviourInstaller
    {
        [SerializeField]
        private JoinView joinView;

        [SerializeField, Header("Views")]
        protected Mode viewMode;

        protected override void InstallSystem()
        {
            base.InstallSystem();

            BindContractAndSubstitutionWithModeFromInstance<IJoinView, JoinView>(viewMode, joinView);
            BindContractAndSubstitutionWithModeFromResolve<IJoinListener, JoinController>(viewMode);
        }
    }
}
