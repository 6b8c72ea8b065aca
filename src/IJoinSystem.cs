/*
 * Join contract with one method joining a lobby from an address string.
 */
namespace Evlemex.OpenCoop
{
    public interface IJoinSystem
    {
        void JoinLobby(string ipAdress);

    }
}
