/*
 * Main menu view contract with only Show and Hide.
 */
namespace Evlemex.OpenCoop
{
	public interface IMainMenuView
	{
        void Show();

        void Hide();

    }
}
