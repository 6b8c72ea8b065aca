namespace Evlemex.OpenCoop.Services
{
    public class SteamSDKBaseFacade : IServices
    {
        /// <summary>
        /// Throws unless a subclass overrides it.
        /// </summary>
        public virtual bool IsInitialized()
        {
            throw new System.NotImplementedException();
        }

        //Here need setup player name from Steam SDK
        public virtual string GetPlayerName()
        {
            return "Here need setup player name from Steam SDK";
        }

        //This should returns secure user ticket from steam SDK
        public virtual string GetAuthTicket()
        {
            return "";
        }

        /// <summary>
        /// Does nothing here; subclasses that issue tickets can override it.
        /// </summary>
        public virtual void CancelTicket() { }
    }
}
