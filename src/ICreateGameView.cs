/*
 * Create-game view: show and hide, password visibility and text, and a discovery response getter.
 */
using Evlemex.OpenCoop.MirrorAsset;

namespace Evlemex.OpenCoop
{
    public interface ICreateGameView
    {
        void Show();

        void Hide();

        void TogglePasswordVisibility();

        string LobbyPassword { get; }

        BaseEvlemexDiscoveryResponse GetResponseData();
    }
}
