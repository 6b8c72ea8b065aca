/*
 * Login controller contract exposing only Show and Hide.
 */
namespace Evlemex.OpenCoop
{
	public interface ILoginController
	{
        void Show();

        void Hide();
    }
}
