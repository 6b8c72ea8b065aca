/*
 * Lobby system with only an empty constructor and no state.
 */
namespace Evlemex.OpenCoop
{
    public class LobbySystem : ILobbySystem
    {
        public LobbySystem()
        {

        }
    }
}
