/*
 * Lobby controller contract: Initialize and Dispose lifecycle, plus Show and Hide.
 */
namespace Evlemex.OpenCoop
{
    public interface ILobbyController
    {
        void Initialize();
        void Dispose();
        void Show();
        void Hide();
    }
}
