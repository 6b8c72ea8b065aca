/*
 * Empty view that ties the shared view base to the server view interface.
 */
namespace Evlemex.OpenCoop
{
    public class PlayFabServerView : UI.View, IPlayFabServerView
    {
    }
}
