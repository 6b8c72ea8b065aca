/*
 * Accept and decline click callbacks for an invitation prompt.
 */
namespace Evlemex.OpenCoop
{
    public interface IInvitationListener
    {
        void OnAcceptClick();

        void OnDeclineClick();

    }
}
