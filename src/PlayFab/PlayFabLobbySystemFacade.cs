/*
 * Exposes lobby operations by handing each call unchanged to the injected IPlayFabLobbySystem.
 * These operations are creating a lobby, joining one directly or by connection id, inviting,
 * answering invites, updating member and lobby data, leaving, and starting local or online games.
 * The facade holds no state of its own, so the current lobby read or set here lives in the lobby
 * system. Any order rules, such as having a lobby before updating its data, are up to that system.
 */
using PlayFab.Multiplayer;
using System.Collections.Generic;

namespace Evlemex.OpenCoop.PlayFab
{
    public class PlayFabLobbySystemFacade : IPlayFabLobbySystemFacade
    {
        private readonly IPlayFabLobbySystem playFabLobbySystem;

        public PlayFabLobbySystemFacade(IPlayFabLobbySystem playFabLobbySystem)
        {
            this.playFabLobbySystem = playFabLobbySystem;
        }

        public void JoinDirectLobby(string ipAdress)
        {
            playFabLobbySystem.JoinDirectLobby(ipAdress);
        }

        public void StartLocalGame()
        {
            playFabLobbySystem.StartLocalGame();
        }

        public void StartOnlineGame()
        {
            playFabLobbySystem.StartOnlineGame();
        }

        public Lobby GetCurrentLobby()
        {
            return playFabLobbySystem.GetCurrentLobby();
        }

        public void SetCurrentLobby(Lobby lobby)
        {
            playFabLobbySystem.SetCurrentLobby(lobby);
        }

        public void CreateLobby()
        {
            playFabLobbySystem.CreateLobby();
        }

        public void JoinLobby(string connectionId)
        {
            playFabLobbySystem.JoinLobby(connectionId);
        }

        /// <summary>
        /// The global:: prefix is needed because inside namespace Evlemex.OpenCoop.PlayFab the bare
        /// name PlayFab would resolve to that namespace instead of the PlayFab SDK.
        /// </summary>
        public void OnInvitationAccept(global::PlayFab.PlayFabAuthenticationContext newMember, string connectionString, IDictionary<string, string> memberKeyValuePairs)
        {
            playFabLobbySystem.OnInvitationAccept(newMember, connectionString, memberKeyValuePairs);
        }

        public void OnInvitationReject()
        {
            playFabLobbySystem.OnInvitationReject();
        }

        public void InviteToLobby(string inviteePlayFabID)
        {
            playFabLobbySystem.InviteToLobby(inviteePlayFabID);
        }

        public void UpdateMemberProperties(IDictionary<string, string> memberProperties)
        {
            playFabLobbySystem.UpdateMemberProperties(memberProperties);
        }

        public void UpdateLobbyData(IDictionary<string, string> lobbyProperties)
        {
            playFabLobbySystem.UpdateLobbyData(lobbyProperties);
        }

        public void UpdatePlayersCount()
        {
            playFabLobbySystem.UpdatePlayersCount();
        }

        public void LeaveLobby()
        {
            playFabLobbySystem.LeaveLobby();
        }
    }
}
