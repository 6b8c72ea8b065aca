/*
 * Binds the lobby listener contract to LobbyController by resolve and the lobby view contract to
 * the serialized LobbyView, with viewMode passed to both.
 */
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop.Installer;
using UnityEngine;

namespace Evlemex.OpenCoop.Views
{
    public class LobbyViewInstaller : BaseMonoBehaviourInstaller
    {
        [SerializeField]
        private LobbyView lobbyView;

        [SerializeField, Header("Views")]
        protected Mode viewMode;

        protected override void InstallSystem()
        {
            base.InstallSystem();

            BindContractAndSubstitutionWithModeFromResolve<ILobbyListener, LobbyController>(viewMode);
            BindContractAndSubstitutionWithModeFromInstance<ILobbyView, LobbyView>(viewMode, lobbyView);
        }
    }
}
