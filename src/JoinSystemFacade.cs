/*
 * Forwards JoinLobby to IJoinSystem, passing the address string through unchanged.
 */
namespace Evlemex.OpenCoop
{
    public class JoinSystemFacade : IJoinSystemFacade
    {
        private readonly IJoinSystem joinSystem;

        public JoinSystemFacade(IJoinSystem joinSystem)
        {
            this.joinSystem = joinSystem;
        }

        public void JoinLobby(string ipAdress)
        {
            joinSystem.JoinLobby(ipAdress);
        }
    }
}
