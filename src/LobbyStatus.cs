/*
 * Lobby status flag; Waiting comes first, so it is the zero default.
 */
namespace Evlemex.OpenCoop
{
    public enum LobbyStatus
    {
        Waiting,Started
    }
}
