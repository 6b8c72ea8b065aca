/*
 * Main menu button callbacks: create, join, or search for a room.
 */
namespace Evlemex.OpenCoop
{
    public interface IMainMenuListener
    {
        void OnCreateButton();

        void OnJoinButton();

        void OnSearchRoomButton();


    }
}
