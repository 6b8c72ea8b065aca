/*
 * Join screen button callbacks: go back, or attempt a join.
 */
namespace Evlemex.OpenCoop
{
    public interface IJoinListener
    {
        void OnBackButton();

        void OnJoinButton();

    }
}
