/*
 * Join view: visibility, reading the typed address, and toggling connection-failed and progress
 * panels.
 */
namespace Evlemex.OpenCoop
{
    public interface IJoinView
    {
        void Show();

        void Hide();

        string GetIpAdress();

        void SetConnectiolFailedPanel(bool value);

        void SetConnectiolProgressPanel(bool value);
    }
}
