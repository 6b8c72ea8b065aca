/*
 * Marker signal about lobby invites that carries no data.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class LobbyInvitesSignal : ICustomSignal
    {

    }
}
