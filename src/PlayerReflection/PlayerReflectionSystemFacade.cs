namespace Evlemex.OpenCoop.PlayerReflection
{
    /// <summary>
    /// Forwards to the player reflection system; a game's facade derives from it to add its own
    /// entry points.
    /// </summary>
    public class PlayerReflectionSystemFacade : IPlayerReflectionSystemFacade
    {
        private readonly IPlayerReflectionSystem playerReflectionSystem;

        public PlayerReflectionSystemFacade(IPlayerReflectionSystem playerReflectionSystem)
        {
            this.playerReflectionSystem = playerReflectionSystem;
        }

        public void OnAnimation(uint player)
        {
            playerReflectionSystem.OnAnimation(player);
        }
    }
}
