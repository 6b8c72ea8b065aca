/*
 * Logs a player into PlayFab, using a Steam ticket when the services report that they are
 * initialized and otherwise a custom id kept in PlayerPrefs, then prepares the multiplayer SDK. A
 * successful login initializes the SDK and fires a true result signal at once. It then fetches an
 * entity token into the shared login settings, hands the token to the SDK, builds the entity key
 * and fires a lobby invites signal. A failed login logs and fires a false result signal; a failed
 * token request only logs.
 */
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Multiplayer;
using Evlemex.OpenCoop.Keys;
using Evlemex.OpenCoop.Services;
using Evlemex.OpenCoop.Signal;
using Evlemex.Signal;
using System;
using System.Security.Cryptography;
using UnityEngine;
using AuthenModels = PlayFab.AuthenticationModels;
using PlayFabMultiplayer = PlayFab.Multiplayer.PlayFabMultiplayer;
using PlayFabMultiplayerErrorArgs = PlayFab.Multiplayer.PlayFabMultiplayerErrorArgs;

namespace Evlemex.OpenCoop.PlayFab
{
    public class PlayFabLoginSystem : IPlayFabLoginSystem
    {

        private readonly ISignalSystemFacade signalSystemFacade;
        private readonly IPlayFabLoginSystemSettings playFabLoginSystemSettings;
        private readonly IServices services;

        public PlayFabLoginSystem(ISignalSystemFacade signalSystemFacade,
            IServices services,
            IPlayFabLoginSystemSettings playFabLoginSystemSettings)
        {
            this.signalSystemFacade = signalSystemFacade;
            this.services = services;
            this.playFabLoginSystemSettings = playFabLoginSystemSettings;
        }

        /// <summary>
        /// Does nothing when the services are not initialized, unlike PlayFabAutoLogin, which falls
        /// back to a custom id.
        /// </summary>
        public void PlayFabLoginWithSteam()
        {
            if (services.IsInitialized())
                PlayFabClientAPI.LoginWithSteam(CreateSteamID(), OnLoginSuccess, OnLoginFailure);
        }

        public void PlayFabAutoLogin()
        {
            if (services.IsInitialized())
                PlayFabClientAPI.LoginWithSteam(CreateSteamID(), OnLoginSuccess, OnLoginFailure);
            else
                PlayFabClientAPI.LoginWithCustomID(CreateCustomID(), OnLoginSuccess, OnLoginFailure);
        }

        /// <summary>
        /// Saves a new id first, so CreateCustomID reads that id back from PlayerPrefs, and
        /// CreateAccount lets PlayFab create an account for it.
        /// </summary>
        public void PlayFabLoginWithNewCustomID()
        {
            GetUniqueID(true);
            PlayFabClientAPI.LoginWithCustomID(CreateCustomID(), OnLoginSuccess, OnLoginFailure);
        }

        /// <summary>
        /// CreateAccount is false, so an id with no account reaches OnLoginFailure instead of
        /// creating an account.
        /// </summary>
        public void PlayFabLoginWithExistCustomID(string specificID)
        {
            Debug.Log("TRY ID");
            PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest()
            {
                TitleId = PlayFabSettings.TitleId,
                CreateAccount = false,
                CustomId = specificID
            }, OnLoginSuccess, OnLoginFailure);
        }

        /// <summary>
        /// Reads the saved id, or generates and saves one on first use.
        /// </summary>
        private LoginWithCustomIDRequest CreateCustomID()
        {
            return new LoginWithCustomIDRequest()
            {
                TitleId = PlayFabSettings.TitleId,
                CreateAccount = true,
                CustomId = GetUniqueID()
            };
        }

        private LoginWithSteamRequest CreateSteamID()
        {
            return new LoginWithSteamRequest()
            {
                TitleId = PlayFabSettings.TitleId,
                CreateAccount = true,
                SteamTicket = services.GetAuthTicket()
            };
        }

        private void OnLoginSuccess(LoginResult result)
        {
            PlayFabMultiplayer.Initialize();
            // Removed before it is added, so a later login does not handle each error twice.
            PlayFabMultiplayer.OnError -= ErrorCallback;
            PlayFabMultiplayer.OnError += ErrorCallback;
            CreateEntity();
            // Fired before the entity token arrives, so a listener may run before the
            // authentication context is set.
            signalSystemFacade.FireSignal(new PlayFabLogin_ResultSignal(true));
            Debug.LogWarning($"[PlayFabLoginSystem] Login success! Your ID{result.PlayFabId}");
        }

        /// <summary>
        /// Fills a new authentication context from the token result; the entity key is built only
        /// after the SDK has been given the token.
        /// </summary>
        private void CreateEntity()
        {
            PlayFabAuthenticationAPI.GetEntityToken(new AuthenModels.GetEntityTokenRequest()
            {
            },
            entityResult =>
            {
                playFabLoginSystemSettings.PlayFabAuthenticationContext = new global::PlayFab.PlayFabAuthenticationContext
                {
                    EntityId = entityResult.Entity.Id,
                    EntityType = entityResult.Entity.Type,
                    EntityToken = entityResult.EntityToken,
                    PlayFabId = entityResult.Entity.Id
                };
                PlayFabMultiplayer.SetEntityToken(playFabLoginSystemSettings.PlayFabAuthenticationContext);

                CreatePFEntity();
            },
            ErrorCallback);
        }

        private void OnLoginFailure(PlayFabError error)
        {
            Debug.LogError($"[PlayFabLoginSystem] Login failed! See more at... {error.GenerateErrorReport()}");
            signalSystemFacade.FireSignal(new PlayFabLogin_ResultSignal(false));
        }

        private void CreatePFEntity()
        {
            playFabLoginSystemSettings.PFEntityKey = new global::PlayFab.Multiplayer.PFEntityKey(playFabLoginSystemSettings.PlayFabAuthenticationContext);
            signalSystemFacade.FireSignal<LobbyInvitesSignal>();
        }

        private void ErrorCallback(PlayFabError error)
        {
            Debug.Log($"[PlayFabLoginSystem] Something went wrong...See more at:{error}");
        }

        private void ErrorCallback(PlayFabMultiplayerErrorArgs args)
        {
            Debug.Log($"[PlayFabLoginSystem] Something went wrong...Seem more at:{args.Code} :: {args.Message}");
        }

        /// <summary>
        /// Returns the id saved under "guid" unless a new one is asked for or none exists; any new
        /// id overwrites the saved one, so later logins reuse it.
        /// </summary>
        public string GetUniqueID(bool generateNewIDState = false)
        {
            string uniqueID;
            if (PlayerPrefs.HasKey("guid") && !generateNewIDState)
            {
                uniqueID = PlayerPrefs.GetString("guid");
            }
            else
            {
                uniqueID = GenerateGUID();
                PlayerPrefs.SetString("guid", uniqueID);
            }

            return uniqueID;
        }

        /// <summary>
        /// Same layout as the lobby system's generator, but the four random groups come from a
        /// cryptographic generator; for example, 4096 seconds give a first group of "1000".
        /// </summary>
        public string GenerateGUID()
        {
            DateTime startTime = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
            double secondsSinceStart = (DateTime.UtcNow - startTime).TotalSeconds;

            return string.Format("{0:X}", Convert.ToInt32(secondsSinceStart)) + "-"
                + string.Format("{0:X}", NextSecureNumber(1000000000)) + "-"
                + string.Format("{0:X}", NextSecureNumber(1000000000)) + "-"
                + string.Format("{0:X}", NextSecureNumber(1000000000)) + "-"
                + string.Format("{0:X}", NextSecureNumber(1000000000));
        }

        /// <summary>
        /// Reads four random bytes as an unsigned 32-bit value and takes the remainder by maxValue,
        /// giving 0 to maxValue - 1; maxValue must be positive, since 0 would divide by zero.
        /// </summary>
        private static int NextSecureNumber(int maxValue)
        {
            byte[] bytes = new byte[4];
            using (var generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(bytes);
            }
            return (int)(BitConverter.ToUInt32(bytes, 0) % (uint)maxValue);
        }

        public bool IsLoggedIn() 
        {
            return PlayFabClientAPI.IsClientLoggedIn();
        }
    }
}
