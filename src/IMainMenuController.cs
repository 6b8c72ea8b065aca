/*
 * Main menu controller: Initialize and Dispose lifecycle, plus Show and Hide.
 */
namespace Evlemex.OpenCoop
{
    public interface IMainMenuController
    {
        void Initialize();

        void Dispose();

        void Show();

        void Hide();

    }
}
