/*
 * Groups shared constants into nested static classes: player property keys for the Occupy Mars
 * character setup, scene names, lobby and PlayFab property keys, a server port, a file-size limit
 * and discovery tuning values. The string and port entries are public static fields without
 * readonly, so any code can reassign them at runtime. DiscoveryValues uses const instead, whose
 * values are copied into calling code at compile time.
 */
namespace Evlemex.OpenCoop.Keys
{
    public class Keys
    {
        public static class OccupyMars
        {
            /// <summary>
            /// Enum order gives Tourist the value 0 and Advanced the value 1.
            /// </summary>
            public enum TechTreeType
            {
                Tourist,
                Advanced
            }

            public enum WeatherType
            {
                Normal,
                Hard
            }

            public static string PLAYER_SUIT = "PLAYER_SUIT";
            public static string PLAYER_SUIT_COLOR = "PLAYER_SUIT_COLOR";
            public static string PLAYER_FACE = "PLAYER_FACE";
            public static string PLAYER_HAIR_COLOR = "PLAYER_HAIR_COLOR";
            public static string PLAYER_FACE_TYPE = "PLAYER_FACE_TYPE";
            public static string PLAYER_TEAM = "PLAYER_TEAM";
            public static string PLAYER_GAME_MODE = "PLAYER_GAME_MODE";
        }

        public static class HybridLagCompensation
        {
            public static string CONFIGURATION_FILE_NAME = "HybridLagCompensationConfiguration";
        }

        public static class NetworkSendFile
        {
            public static string FILE_10KB_NAME = "10KBFile";
            /// <summary>
            /// 10240 is 10 × 1024, the byte count that matches the 10KB name above.
            /// </summary>
            public static int MAX_SEND_FILE_BYTES = 10240;
        }

        public static class ServerSettings
        {
            public static ushort SERVER_PORT = 7777;
        }

        public static class SceneKeys
        {
            public static string LOBBY_SCENE = "LobbyScene";
            public static string GAME_SCENE = "GameScene";
            public static string MAIN_MENU_SCENE = "MainMenuScene";

            public static string LOBBY_SCENE_ADD1 = "Room One";
            public static string LOBBY_SCENE_ADD2 = "Room Two";
            public static string GAME_SCENE_ADD1 = "Gameplay One";
            public static string GAME_SCENE_ADD2 = "Gameplay Two";
        }

        public static class Lobby
        {
            public static string READY_STATUS = "ReadyStatus";
            public static string ADDRESS = "Address";
            public static string PORT = "Port";
        }

        public static class PlayFab
        {
            public static string PLAYFAB_ID = "PlayFabID";
            public static string NETWORK_ID = "NetworkID";

            public static string TITLE_PLAYER_ACCOUNT = "title_player_account";
        }

        public static class DiscoveryValues
        {
            /// <summary>
            /// The default bounds sit 0.25 either side of 1. The broadened pair below widens this
            /// to 0.5 either side.
            /// </summary>
            public const float DEFAULT_SEARCH_FILTER_LOWER = 0.75f;
            public const float DEFAULT_SEARCH_FILTER_HIGHER = 1.25f;

            public const float BROADEND_SEARCH_FILTER_HIGHER = 1.5f;
            public const float BROADEND_SEARCH_FILTER_LOWER = 0.5f;

            /// <summary>
            /// No unit is stated here, so callers decide how this and the failure message duration
            /// are measured.
            /// </summary>
            public const float LOBBY_SEARCHING_DURATION = 120;
            public const float SEARCH_FAILED_MESSAGE_DURATION = 3f;

            public const int MAX_PLAYERS_PER_LOBBY = 4;
        }
    }
}
