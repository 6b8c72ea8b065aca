/*
 * Signal carrying whether a PlayFab login succeeded; PlayFabDataSystem subscribes to it.
 */
using Evlemex.Signal;

namespace Evlemex.OpenCoop.Signal
{
    public class PlayFabLogin_ResultSignal : ICustomSignal
    {
        public bool LoginSucceeded { get; }

        public PlayFabLogin_ResultSignal(bool loginSucceeded)
        {
            this.LoginSucceeded = loginSucceeded;
        }
    }
}
