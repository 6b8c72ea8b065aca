/*
 * Lobby search keys and a builder: Create makes a string dictionary from player count, password
 * and status, and CrateLobbyDataForUpdate turns properties into a LobbyDataUpdate.
 */
using PlayFab.Multiplayer;
using System.Collections.Generic;

namespace Evlemex.OpenCoop.PlayFab
{
    /// <summary>
    /// Key names follow PlayFab lobby search form: number_keyN for numeric values, string_keyN for
    /// text.
    /// </summary>
    public static class SearchPropertyKey
    {
        public const string PLAYERS_COUNT = "number_key1";
        public const string LOBBY_PASSWORD = "string_key1";
        public const string LOBBY_STATUS = "string_key2";
    }

    public interface ISearchProperty
    {
        Dictionary<string, string> Create(int countPlayers, string password,LobbyStatus currentLobbyStatus);
        
        /// <summary>
        /// Takes the lobby to update and the properties to change, returning the update payload.
        /// </summary>
        LobbyDataUpdate CrateLobbyDataForUpdate(Lobby currentLobby,IDictionary<string, string> propertyToUpdate);
    }

}
