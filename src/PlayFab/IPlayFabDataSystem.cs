/*
 * Player data contract: set data for the player, or get it by PlayFab id.
 */
namespace Evlemex.OpenCoop.PlayFab
{
    public interface IPlayFabDataSystem
    {
        void SetDataForPlayer();
        void GetDataForPlayer(string PlayFabId);
    }
}
