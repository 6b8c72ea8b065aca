/*
 * Registers the pre-game lobby UI. It sets up two entry pools under the same playersTransform, one
 * for Mirror room players and one for PlayFab lobby members. It also binds the view instance and
 * PreGameController with viewMode.
 */
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop.Installer;
using UnityEngine;

namespace Evlemex.OpenCoop.Views
{
    public class PreGameViewInstaller : BaseMonoBehaviourInstaller
    {
        [SerializeField]
        private PreGameView preGameView;
        [SerializeField]
        private Transform playersTransform;

        [SerializeField]
        private PreGameMirrorLobbyPlayer preGamePlayer;
        [SerializeField]
        private PreGameLobbyPlayer preGameLobbyPlayer;


        [SerializeField, Header("Views")]
        protected Mode viewMode;

        protected override void InstallSystem()
        {
            base.InstallSystem();

            // Each pool pre-creates one entry from its own prefab. Because both share a parent,
            // entries from either pool appear in the same list.
            subContainer.BindMemoryPool<PreGameMirrorLobbyPlayer, PreGameMirrorLobbyPlayerPool<PreGameMirrorLobbyPlayer>>().WithInitialSize(1).FromComponentInNewPrefab(preGamePlayer).UnderTransform(playersTransform);
            subContainer.BindMemoryPool<PreGameLobbyPlayer, PreGameLobbyPlayerPool<PreGameLobbyPlayer>>().WithInitialSize(1).FromComponentInNewPrefab(preGameLobbyPlayer).UnderTransform(playersTransform);

            BindContractAndSubstitutionWithModeFromInstance<IPreGameView, PreGameView>(viewMode, preGameView);
            BindContractAndSubstitutionWithModeFromResolve<IPreGameListener, PreGameController>(viewMode);
        }
    }
}
