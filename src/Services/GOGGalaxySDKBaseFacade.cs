using System;

namespace Evlemex.OpenCoop.Services
{
    public class GOGGalaxySDKBaseFacade : IServices
    {
        /// <summary>
        /// Throws on every call, so callers cannot use it to probe availability.
        /// </summary>
        public bool IsInitialized()
        {
            throw new System.NotImplementedException();
        }

        //Here need setup player name from GOG SDK
        public virtual string GetPlayerName()
        {
            return "Here need setup player name from GOG SDK";
        }

        //This should returns secure user ticket from GOG SDK
        public string GetAuthTicket()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Throws on every call, like GetAuthTicket.
        /// </summary>
        public void CancelTicket()
        {
            throw new NotImplementedException();
        }
    }
}
