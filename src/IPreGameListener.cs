/*
 * Pre-game screen button callbacks: start the game, or go back.
 */
namespace Evlemex.OpenCoop
{
	public interface IPreGameListener
	{
        void OnStartGameButton();

        void OnBackButton();

	}
}
