/*
 * Platform services contract: initialization check, player name, and auth ticket get or cancel.
 */
namespace Evlemex.OpenCoop.Services
{
    public interface IServices
	{
		bool IsInitialized();
		string GetPlayerName();
		string GetAuthTicket();
		void CancelTicket();
	}
}
