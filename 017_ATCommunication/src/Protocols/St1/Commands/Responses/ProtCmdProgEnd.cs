using AT.Communication.Protocols.AT_WMBUS_06;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.St1.Commands.Responses
{
    /// <summary>
    /// Klasa określająca procedurę wystąpienia zdarzenia.
    /// </summary>
    /// <seealso cref="AT.Communication.Protocols.CommandsData.CommandDataResponse{AT.Communication.Protocols.St1.CommandCode, AT.Communication.Protocols.AT_WMBUS_06.StatusCodes}" />
    public class ProtCmdProgEnd : CommandDataResponse<CommandCode, AT_WMBUS_06.StatusCodes>
    {
        /// <summary>
        /// Zwraca kod komendy.
        /// </summary>
        public override CommandCode Code
        {
            // Response to the programming-end request; it has no payload and only defines its
            // code.
            get { return AT.Communication.Protocols.St1.CommandCode.ProtCmdProgEnd; }
        }
    }
}
