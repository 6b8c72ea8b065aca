/*
 * Friends screen controller contract: Initialize and Dispose lifecycle, plus Show and Hide.
 */
namespace Evlemex.OpenCoop
{
    public interface IFriendsController
    {
        void Initialize();
        void Dispose();
        void Show();
        void Hide();
    }
}
