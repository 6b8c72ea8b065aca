/*
 * Create-game controller lifecycle, plus read-only access to the lobby password.
 */
namespace Evlemex.OpenCoop
{
    public interface ICreateGameController
    {
        string LobbyPassword { get; }

        void Initialize();

        void Dispose();
    }
}
