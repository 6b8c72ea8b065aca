using Evlemex.OpenCoop.Signal;
using Mirror;

namespace Evlemex.OpenCoop
{
    /// <summary>
    /// Mirror uses these extension methods to serialize LobbyMessageSentSignal, so the read and
    /// write order must stay the same: only the message string is sent.
    /// </summary>
    public static class LobbyMessageSignalReaderWriter 
    {
        // Adding writer extensions must be static. The compiler will 
        // find these extension automatically 
        public static void WriteLobbyMessageSignal(this NetworkWriter writer, LobbyMessageSentSignal lobbyMessageSentSignal) 
        { 
            // Only Message goes over the wire; any other field of the signal is lost in transit.
            writer.WriteString(lobbyMessageSentSignal.Message);
        }

        public static LobbyMessageSentSignal ReadLobbyMessageSignal(this NetworkReader reader) 
        { 
            return new LobbyMessageSentSignal(reader.ReadString()); 
        }
    }
}
