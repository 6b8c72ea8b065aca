/*
 * PlayFab lobby contract covering online or local game start, direct joins by address, creating,
 * joining and leaving lobbies, invitations, and updating member properties, lobby data, player
 * count and status. The current lobby has both a getter and a setter. Member and lobby properties
 * are passed as string-to-string dictionaries.
 */
using System.Collections.Generic;
using Evlemex.OpenCoop.MirrorAsset;
using PlayFab.Multiplayer;
using PlayFab;

namespace Evlemex.OpenCoop.PlayFab
{
    public interface IPlayFabLobbySystem
    {
        void StartOnlineGame();

        void StartLocalGame();

        void JoinDirectLobby(string ipAddress);

        void CreateLobby();

       
        Lobby GetCurrentLobby();
        
        void SetCurrentLobby(Lobby lobby);
        
        /// <summary>
        /// Receives the new member's authentication context, the lobby connection string, and that
        /// member's key-value properties.
        /// </summary>
        void OnInvitationAccept(PlayFabAuthenticationContext newMember, string connectionString, IDictionary<string, string> memberKeyValuePairs);

        void OnInvitationReject();

        /// <summary>
        /// Joins by a connection id string, unlike JoinDirectLobby, which takes an address.
        /// </summary>
        void JoinLobby(string connectionId);

        void LeaveLobby();

        void InviteToLobby(string inviteePlayFabID);

        void UpdateMemberProperties(IDictionary<string, string> memberProperties);

        void UpdateLobbyData(IDictionary<string, string> lobbyProperties);

        void UpdatePlayersCount();

        /// <summary>
        /// Takes Waiting or Started, the same LobbyStatus type ISearchProperty.Create accepts.
        /// </summary>
        void UpdateLobbyStatus(LobbyStatus currentLobbyStatus);
    }
}
