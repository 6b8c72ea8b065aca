/*
 * Signal reporting found lobbies in one of two forms: a PlayFab FindLobbiesResult or a list of
 * multiplayer SDK LobbySearchResult. Each constructor sets only its own property, so the other one
 * stays null.
 */
using System.Collections.Generic;
using PlayFab.Multiplayer;
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class PlayFabLobby_LobbiesFoundSignal : ICustomSignal
    {
        public global::PlayFab.MultiplayerModels.FindLobbiesResult FindLobbiesResult { get; private set; }

        public PlayFabLobby_LobbiesFoundSignal(global::PlayFab.MultiplayerModels.FindLobbiesResult findLobbiesResult)
        {
            this.FindLobbiesResult = findLobbiesResult;
        }
        
        public IList<LobbySearchResult> LobbySearchResult {  get; private set; }

        public PlayFabLobby_LobbiesFoundSignal(IList<LobbySearchResult> searchResults)
        {
            LobbySearchResult = searchResults;
        }
    }
}
