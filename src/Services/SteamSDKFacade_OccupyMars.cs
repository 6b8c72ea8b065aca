using System;
using Steamworks;

namespace Evlemex.OpenCoop.Services
{
    /// <summary>
    /// The game's Steam services, the type the services installer's convention binding finds for
    /// IServices. Steam is initialized on first use; while it is not running every call reports
    /// so instead of answering.
    /// </summary>
    public class SteamSDKFacade_OccupyMars : SteamSDKBaseFacade
    {
        private const int MaxTicketSize = 1024;

        private bool initialized;
        private HAuthTicket authTicket = HAuthTicket.Invalid;

        public override bool IsInitialized()
        {
            if (!initialized)
            {
                initialized = SteamAPI.Init();
            }

            return initialized;
        }

        public override string GetPlayerName()
        {
            if (!IsInitialized())
            {
                return string.Empty;
            }

            return SteamFriends.GetPersonaName();
        }

        /// <summary>
        /// The session ticket as hex text, the form PlayFab's Steam login takes.
        /// </summary>
        public override string GetAuthTicket()
        {
            if (!IsInitialized())
            {
                return string.Empty;
            }

            byte[] ticket = new byte[MaxTicketSize];
            authTicket = SteamUser.GetAuthSessionTicket(ticket, ticket.Length, out uint ticketSize);
            return Convert.ToHexString(ticket, 0, (int)ticketSize);
        }

        public override void CancelTicket()
        {
            if (authTicket == HAuthTicket.Invalid)
            {
                return;
            }

            SteamUser.CancelAuthTicket(authTicket);
            authTicket = HAuthTicket.Invalid;
        }
    }
}
