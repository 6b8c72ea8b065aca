/*
 * Settings holding three identity values: an authentication models EntityKey, a
 * PlayFabAuthenticationContext, and a multiplayer PFEntityKey.
 */
using PlayFab;
using PlayFab.Multiplayer;
using PlayFab.AuthenticationModels;

namespace Evlemex.OpenCoop.PlayFab
{
	public interface IPlayFabLoginSystemSettings
	{
        EntityKey MyEntityKey { get; set; }
      
        PlayFabAuthenticationContext PlayFabAuthenticationContext { get; set; }

        /// <summary>
        /// The multiplayer key type, matching what the invitation system's listening methods take.
        /// </summary>
        PFEntityKey PFEntityKey { get; set; }
	}
}
