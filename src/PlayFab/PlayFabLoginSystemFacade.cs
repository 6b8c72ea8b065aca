/*
 * Forwards login requests to the injected IPlayFabLoginSystem without change: Steam login, login
 * with an existing or a new custom id, and automatic login. It forwards the logged-in check the
 * same way.
 */
namespace Evlemex.OpenCoop.PlayFab
{
    public class PlayFabLoginSystemFacade : IPlayFabLoginSystemFacade
    {
        private readonly IPlayFabLoginSystem playFabLoginSystem;

        public PlayFabLoginSystemFacade(IPlayFabLoginSystem playFabLoginSystem)
        {
            this.playFabLoginSystem = playFabLoginSystem;
        }

        public void PlayFabLoginWithSteam()
        {
            playFabLoginSystem.PlayFabLoginWithSteam();
        }

        public void PlayFabLoginWithExistCustomID(string specificID)
        {
            playFabLoginSystem.PlayFabLoginWithExistCustomID(specificID);
        }

        /// <summary>
        /// The facade name PlayAutoLogin differs from the system method it calls, PlayFabAutoLogin,
        /// so callers must use this name.
        /// </summary>
        public void PlayAutoLogin()
        {
            playFabLoginSystem.PlayFabAutoLogin();
        }

        public void PlayFabLoginWithNewCustomID()
        {
            playFabLoginSystem.PlayFabLoginWithNewCustomID();
        }

        //Check if we are logged in or not, without performing any operation
        public bool IsLoggedIn()
        {
            return playFabLoginSystem.IsLoggedIn();
        }
    }
}
