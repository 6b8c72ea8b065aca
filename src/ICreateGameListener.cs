/*
 * Create-game screen callbacks: create lobby, go back, toggle password visibility.
 */
namespace Evlemex.OpenCoop
{
    public interface ICreateGameListener
    {
        void OnCreateLobbyButton();

        void OnBackButton();

        void OnTogglePasswordButton();

    }
}
