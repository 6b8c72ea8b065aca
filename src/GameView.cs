/*
 * An empty View subclass that exposes the inherited view behaviour as IGameView.
 */
using Evlemex.UI;

namespace Evlemex.OpenCoop
{
    public class GameView : View, IGameView
    {

    }
}
