/*
 * Invitation controller contract: Initialize, Dispose, and Show.
 */
namespace Evlemex.OpenCoop
{
    public interface IInvitationController
    {
        void Initialize();

        void Dispose();

        void Show();
    }
}
