/*
 * Joins a lobby by passing the given address straight to the PlayFab lobby facade's
 * JoinDirectLobby call.
 */
using Evlemex.OpenCoop.PlayFab;

namespace Evlemex.OpenCoop
{
    public class JoinSystem : IJoinSystem
    {
        private readonly IPlayFabLobbySystemFacade playfabLobbySystemFacade;

        public JoinSystem(IPlayFabLobbySystemFacade playfabLobbySystemFacade)
        {
            this.playfabLobbySystemFacade = playfabLobbySystemFacade;
        }

        public void JoinLobby(string ipAdress)
        {
            playfabLobbySystemFacade.JoinDirectLobby(ipAdress);
        }
    }
}
