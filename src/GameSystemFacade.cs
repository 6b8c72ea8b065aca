/*
 * Keeps the injected IGameSystem and exposes no operations of its own.
 */
namespace Evlemex.OpenCoop
{
    public class GameSystemFacade : IGameSystemFacade
    {
        private IGameSystem gameSystem;

        public GameSystemFacade(IGameSystem gameSystem)
        {
            this.gameSystem = gameSystem;
        }
    }
}
