/*
 * Pre-game view: visibility, lobby address display, hiding the friends panel, and start button
 * visibility and interactability.
 */
namespace Evlemex.OpenCoop
{
	public interface IPreGameView
	{
        void Show();

        void Hide();

        void SetLobbyAddress(string networkAddress);

        void HideFriendsPanel();

        void SetStartButton(bool value);

        /// <summary>
        /// The flag passed in sets whether the start button can be pressed.
        /// </summary>
        void SetStartButtonInteractable(bool allPlayersReady);
    }
}
