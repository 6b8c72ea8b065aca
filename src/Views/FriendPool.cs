/*
 * Pools friend entries that are spawned without arguments. Callers fill each entry afterwards,
 * through SetupFriend from PlayFab friend info or SetupSteamFriend from a Steam name, id and
 * avatar.
 */
using PlayFab.ClientModels;
using Zenject;

namespace Evlemex.OpenCoop.Views
{
    public class FriendPool<T> : MonoMemoryPool<T> where T: Friend
    {
        protected override void OnCreated(T button)
        {
            base.OnCreated(button);
        }

        public void SetupFriend(T button, FriendInfo friendInfo, int friendsCount)
        {
            button.SetupFriend(friendInfo, friendsCount);
        }

        public void SetupSteamFriend(T button, string SteamName, string SteamID, UnityEngine.Texture2D Avatar)
        {
            button.SetupSteamFriend(SteamName, SteamID, Avatar);
        }
    }
}
