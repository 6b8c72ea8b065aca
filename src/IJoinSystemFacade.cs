/*
 * Facade declaring the join system's single JoinLobby method with the same string argument.
 */
namespace Evlemex.OpenCoop
{
    public interface IJoinSystemFacade
    {
        void JoinLobby(string ipAdress);

    }
}
