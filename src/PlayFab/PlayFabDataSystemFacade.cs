/*
 * Forwards player data set and get calls to the injected IPlayFabDataSystem with no added logic,
 * so callers depend on this facade rather than on the system itself.
 */
namespace Evlemex.OpenCoop.PlayFab
{
    public class PlayFabDataSystemFacade : IPlayFabDataSystemFacade
    {
        private readonly IPlayFabDataSystem playFabDataSystem;

        public PlayFabDataSystemFacade(IPlayFabDataSystem playFabDataSystem)
        {
            this.playFabDataSystem = playFabDataSystem;
        }

        public void SetDataForPlayer()
        {
            playFabDataSystem.SetDataForPlayer();
        }

        public void GetDataForPlayer(string PlayFabId)
        {
            playFabDataSystem.GetDataForPlayer(PlayFabId);
        }
    }
}
