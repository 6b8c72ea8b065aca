/*
 * Login screen callbacks: auto login, new or existing custom ID, Steam, and showing the custom ID
 * panel.
 */
namespace Evlemex.OpenCoop
{
	public interface ILoginListener
	{
		void OnAutoLoginClick();

		void OnCreateNewCustomIDAccountClick();

		void OnLoginWithSteamAccountClick();

		void ShowCustomIDPanelOnClick();

		void OnLoginWithExistCustomIDClick();

	}
}
