/*
 * Starts the Mirror network client on the room manager when initialized, unless the lobby settings
 * ask for Mirror-only play. Initialize reads OnlyMirror once, so settings must be final before it
 * is called.
 */
using PlayFab.Multiplayer;
using Evlemex.OpenCoop.MirrorAsset;
using Evlemex.OpenCoop.Signal;
using Evlemex.Signal;
using UnityEngine;

namespace Evlemex.OpenCoop.PlayFab
{
    public class PlayFabGameSystem : IPlayFabGameSystem
    {
        private readonly EvlemexNetworkRoomManager evlemexNetworkRoomManager;
        private readonly ISignalSystemFacade signalSystemFacade;
        private readonly IPlayFabLobbySystemSettings playFabLobbySystemSettings;

        public PlayFabGameSystem(EvlemexNetworkRoomManager evlemexNetworkRoomManager, ISignalSystemFacade signalSystemFacade, IPlayFabLobbySystemSettings playFabLobbySystemSettings)
        {
            this.evlemexNetworkRoomManager = evlemexNetworkRoomManager;
            this.signalSystemFacade = signalSystemFacade;
            this.playFabLobbySystemSettings = playFabLobbySystemSettings;
        }

        public void Initialize()
        {
            // With OnlyMirror true, StartClient is skipped entirely and the room manager is left
            // untouched here.
            if (!playFabLobbySystemSettings.OnlyMirror)
            {
                evlemexNetworkRoomManager.StartClient();
            }
        }
    }
}
