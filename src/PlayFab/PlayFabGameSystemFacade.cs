/*
 * Passes Initialize straight through to the injected IPlayFabGameSystem, so callers reach the game
 * system only through this facade.
 */
namespace Evlemex.OpenCoop.PlayFab
{
    public class PlayFabGameSystemFacade : IPlayFabGameSystemFacade
    {
        private readonly IPlayFabGameSystem playFabGameSystem;

        public PlayFabGameSystemFacade(IPlayFabGameSystem playFabGameSystem)
        {
            this.playFabGameSystem = playFabGameSystem;
        }

        public void Initialize()
        {
            playFabGameSystem.Initialize();
        }
    }
}
