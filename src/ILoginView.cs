/*
 * Login view extending IView, exposing a read-only specific ID and toggling its panel.
 */
using Evlemex.UI;

namespace Evlemex.OpenCoop
{
    public interface ILoginView : IView
    {
        string SpecificID { get;  }

        void ShowSpecificLoginPanel(bool visible);
    }
}
