/*
 * Facade over the lobby system with the same members except UpdateLobbyStatus, which it does not
 * declare.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.Multiplayer;

namespace Evlemex.OpenCoop.PlayFab
{
    public interface IPlayFabLobbySystemFacade
    {
        void StartOnlineGame();

        void StartLocalGame();

        void JoinDirectLobby(string ipAddress);
        void CreateLobby();

        void JoinLobby(string connectionId);

        /// <summary>
        /// Receives the new member's authentication context, the lobby connection string, and that
        /// member's key-value properties.
        /// </summary>
        void OnInvitationAccept(PlayFabAuthenticationContext newMember, string connectionString, IDictionary<string, string> memberKeyValuePairs);

        void OnInvitationReject();

        void InviteToLobby(string inviteePlayFabID);

        void LeaveLobby();
        
        /// <summary>
        /// Getter and setter pair for the lobby currently in use.
        /// </summary>
        Lobby GetCurrentLobby();
        
        void SetCurrentLobby(Lobby lobby);

        void UpdateMemberProperties(IDictionary<string, string> memberProperties);

        void UpdateLobbyData(IDictionary<string, string> lobbyProperties);

        void UpdatePlayersCount();
    }
}
