/*
 * Login contract: auto login, new or existing custom ID, Steam, and a logged-in query.
 */
namespace Evlemex.OpenCoop.PlayFab
{
	public interface IPlayFabLoginSystem
	{
		void PlayFabAutoLogin();

		void PlayFabLoginWithNewCustomID();

        void PlayFabLoginWithExistCustomID(string specificID);

        void PlayFabLoginWithSteam();
		bool IsLoggedIn();

	}
}
