/*
 * Registers the server search screen. It sets up two button pools sharing serversTransform, one
 * keyed by discovery responses and one by PlayFab lobby search results. It also binds the view
 * instance and the listener resolved to SearchController.
 */
using Evlemex.OpenCoop.Enums;
using Evlemex.OpenCoop.Installer;
using UnityEngine;

namespace Evlemex.OpenCoop.Views
{
    public class SearchViewInstaller : BaseMonoBehaviourInstaller
    {
        [SerializeField]
        private SearchView searchView;
        [SerializeField]
        private BaseServerButton serverButton;
        [SerializeField]
        private BaseOnlineServerButton onlineServerButton;
        [SerializeField]
        private Transform serversTransform;

        [SerializeField, Header("Views")]
        protected Mode viewMode;

        protected override void InstallSystem()
        {
            base.InstallSystem();

            // Each pool starts with two buttons created from its prefab. Zenject instantiates more
            // from the same prefab when a pool runs empty.
            subContainer.BindMemoryPool<BaseServerButton, ServerButtonPool<BaseServerButton>>().WithInitialSize(2).FromComponentInNewPrefab(serverButton).UnderTransform(serversTransform);
            subContainer.BindMemoryPool<BaseOnlineServerButton, OnlineServerButtonPool<BaseOnlineServerButton>>().WithInitialSize(2).FromComponentInNewPrefab(onlineServerButton).UnderTransform(serversTransform);

            BindContractAndSubstitutionWithModeFromInstance<ISearchView, SearchView>(viewMode, searchView);
            BindContractAndSubstitutionWithModeFromResolve<ISearchListener, SearchController>(viewMode);
        }
    }
}
