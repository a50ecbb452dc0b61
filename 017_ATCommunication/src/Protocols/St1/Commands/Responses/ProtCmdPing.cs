using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;
using AT.Communication.Protocols.AT_WMBUS_06;

namespace AT.Communication.Protocols.St1.Commands.Responses
{
    /// <summary>
    /// Klasa określająca procedurę wystąpienia zdarzenia.
    /// </summary>
    /// <seealso cref="AT.Communication.Protocols.CommandsData.CommandDataResponse{AT.Communication.Protocols.St1.CommandCode, AT.Communication.Protocols.AT_WMBUS_06.StatusCodes}" />
    public class ProtCmdPing : CommandDataResponse<CommandCode, AT_WMBUS_06.StatusCodes>
    {
        /// <summary>
        /// Zwraca kod komendy.
        /// </summary>
        public override CommandCode Code
        {
            // Ping response with no payload; only its code is defined.
            get { return AT.Communication.Protocols.St1.CommandCode.ProtCmdPing; }
        }
    }
}
