/*
 * Keeps the injected ILobbySystem and exposes no operations of its own.
 */
namespace Evlemex.OpenCoop
{
    public class LobbySystemFacade : ILobbySystemFacade
    {
        private readonly ILobbySystem lobbySystem;

        public LobbySystemFacade(ILobbySystem lobbySystem)
        {
            this.lobbySystem = lobbySystem;
        }
    }
}
