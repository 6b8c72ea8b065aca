/*
 * Lobby view contract with only Show and Hide.
 */
namespace Evlemex.OpenCoop
{
    public interface ILobbyView
    {
        void Show();

        void Hide();
    }
}
