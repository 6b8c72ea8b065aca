using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.OpenCoop.PlayFab;
using Evlemex.States;
using UnityEngine.SceneManagement;

namespace Evlemex.OpenCoop
{
    /// <summary>
    /// Gets the host's discovery response ready and then starts a game, either a local Mirror one
    /// or one through scene loading.
    /// </summary>
    public class CreateGameSystem : ICreateGameSystem
    {
        private readonly EvlemexNetworkDiscovery networkDiscovery;
        private readonly EvlemexNetworkAuthenticator networkAuthenticator;
        private readonly IPlayFabLobbySystemFacade playFabLobbySystemFacade;
        private readonly IPlayFabLobbySystemSettings playFabLobbySystemSettings;
        private readonly IRoot rootFacade;

        public CreateGameSystem(
            EvlemexNetworkDiscovery networkDiscovery,
            EvlemexNetworkAuthenticator networkAuthenticator,
            IPlayFabLobbySystemFacade playFabLobbySystemFacade,
            IPlayFabLobbySystemSettings playFabLobbySystemSettings,
            IRoot rootFacade)
        {
            this.networkDiscovery = networkDiscovery;
            this.networkAuthenticator = networkAuthenticator;
            this.playFabLobbySystemFacade = playFabLobbySystemFacade;
            this.playFabLobbySystemSettings = playFabLobbySystemSettings;
            this.rootFacade = rootFacade;
        }

        public void InitializeLobby(BaseEvlemexDiscoveryResponse baseEvlemexDiscoveryResponse, EvlemexNetworkRoomManager evlemexNetworkRoomManager)
        {
            // The authenticator keeps the auth message with the lobby's key and encrypted password;
            // the discovery response sent to searching clients carries only whether one is asked.
            networkAuthenticator.SetAuthRequestMessage(baseEvlemexDiscoveryResponse.authRequestMessage);
            baseEvlemexDiscoveryResponse.authRequestMessage = new EvlemexNetworkAuthenticator.AuthRequestMessage { usePassword = baseEvlemexDiscoveryResponse.authRequestMessage.usePassword };
            networkDiscovery.InitializeResponse(baseEvlemexDiscoveryResponse);

            CheckNetworkSettings(evlemexNetworkRoomManager);
        }

        private void CheckNetworkSettings(EvlemexNetworkRoomManager evlemexNetworkRoomManager)
        {
            //First we should check to see if player sleeps PlayFab Or not 
            if (playFabLobbySystemSettings.OnlyMirror)
            {
                playFabLobbySystemFacade.StartLocalGame();
                return;
            }

            //Second steps forward to Join Game before creating it 
            rootFacade.CompleteCurrentState();

            //Thirth we should load all our scenes related to the current game 
            SceneManager.LoadSceneAsync(evlemexNetworkRoomManager.RoomSceneBackup);

            foreach (var scene in evlemexNetworkRoomManager.RoomAdditionalScenes)
            {
                SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
            }
        }
    }
}
