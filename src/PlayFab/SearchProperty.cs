/*
 * Builds PlayFab lobby search properties and LobbyDataUpdate objects. Create maps the player
 * count, password and lobby status onto the generic search keys number_key1, string_key1 and
 * string_key2. CrateLobbyDataForUpdate starts from the lobby's current settings and then merges in
 * the given search properties. All members are virtual.
 */
using PlayFab.Multiplayer;
using System.Collections.Generic;

namespace Evlemex.OpenCoop.PlayFab
{
    public class SearchProperty : ISearchProperty
    {
        public virtual Dictionary<string, string> Create(int countPlayers, string password, LobbyStatus currentLobbyStatus)
        {
            return new Dictionary<string, string>
            {
                {"number_key1", countPlayers.ToString() },
                {"string_key1", password },
                {"string_key2", currentLobbyStatus.ToString() },

            };
        }

        public virtual LobbyDataUpdate CrateLobbyDataForUpdate(Lobby currentLobby, IDictionary<string, string> propertyToUpdate)
        {
            var updatedLobbyData = GetCurrentLobbyData(currentLobby);

            foreach(var property in propertyToUpdate)
            {
                // Indexer assignment adds missing keys and replaces existing ones. For example, a
                // current number_key1 of "2" updated with number_key1 "3" ends as "3".
                updatedLobbyData.SearchProperties[property.Key] = property.Value;
            }

            return updatedLobbyData;
        }

        public virtual LobbyDataUpdate GetCurrentLobbyData(Lobby lobby)
        {
            return new LobbyDataUpdate()
            {
                MaxMemberCount = lobby.MaxMemberCount,
                AccessPolicy = lobby.AccessPolicy,
                MembershipLock = lobby.MembershipLock,
                SearchProperties = lobby.GetSearchProperties(),
                LobbyProperties = lobby.GetLobbyProperties()
            };
        }
    }
}
