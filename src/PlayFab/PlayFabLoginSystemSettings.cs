/*
 * Holds the logged-in identity in three forms: a multiplayer SDK PFEntityKey, an
 * authentication-model EntityKey and the PlayFab authentication context. The private fields lack
 * SerializeField, so Unity does not save them and they keep their defaults until assigned.
 */
using PlayFab;
using PlayFab.AuthenticationModels;
using PlayFab.Multiplayer;

namespace Evlemex.OpenCoop.PlayFab
{
    [System.Serializable]
    public class PlayFabLoginSystemSettings : IPlayFabLoginSystemSettings
    {
        private PFEntityKey pFEntityKey;
        private EntityKey myEntityKey;
        private PlayFabAuthenticationContext playFabAuthenticationContext;

        public PFEntityKey PFEntityKey { get => pFEntityKey; set => pFEntityKey = value; }
        public EntityKey MyEntityKey { get => myEntityKey; set => myEntityKey = value; }
        public PlayFabAuthenticationContext PlayFabAuthenticationContext { get => playFabAuthenticationContext; set => playFabAuthenticationContext = value; }
    }
}
