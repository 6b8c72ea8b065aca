/*
 * Keeps the injected IPreGameSystem and exposes no operations of its own.
 */
namespace Evlemex.OpenCoop
{
    public class PreGameSystemFacade : IPreGameSystemFacade
    {
        private readonly IPreGameSystem preGameSystem;

        public PreGameSystemFacade(IPreGameSystem preGameSystem)
        {
            this.preGameSystem = preGameSystem;
        }
    }
}
