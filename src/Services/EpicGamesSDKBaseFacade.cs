using System;

namespace Evlemex.OpenCoop.Services
{
    public class EpicGamesSDKBaseFacade : IServices
    {
        /// <summary>
        /// Throws on every call, so callers cannot use it to probe availability.
        /// </summary>
        public bool IsInitialized()
        {
            throw new System.NotImplementedException();
        }

        //Here need setup player name from Epic Games SDK
        public virtual string GetPlayerName()
        {
            return "Here need setup player name from Epic Games SDK";
        }

        //This should returns secure user ticket from Epic Games SDK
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
