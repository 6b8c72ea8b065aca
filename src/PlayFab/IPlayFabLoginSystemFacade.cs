/*
 * Login facade; its auto-login member is named PlayAutoLogin, not PlayFabAutoLogin.
 */
namespace Evlemex.OpenCoop.PlayFab
{
	public interface IPlayFabLoginSystemFacade
	{
		void PlayAutoLogin();

		void PlayFabLoginWithNewCustomID();

		void PlayFabLoginWithSteam();
        void PlayFabLoginWithExistCustomID(string specificID);
        bool IsLoggedIn();

	}
}
