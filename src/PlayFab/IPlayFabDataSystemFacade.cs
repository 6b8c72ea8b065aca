/*
 * Facade with the same set and get player data members as the data system.
 */
namespace Evlemex.OpenCoop.PlayFab
{
    public interface IPlayFabDataSystemFacade
    {
        void SetDataForPlayer();
        void GetDataForPlayer(string PlayFabId);
    }
}
