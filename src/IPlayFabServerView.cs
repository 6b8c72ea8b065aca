/*
 * PlayFab server view contract with only Show and Hide.
 */
namespace Evlemex.OpenCoop
{
    public interface IPlayFabServerView
    {
        void Show();

        void Hide();
    }
}
