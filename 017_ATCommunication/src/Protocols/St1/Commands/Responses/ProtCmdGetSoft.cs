using AT.Communication.Protocols.AT_WMBUS_06;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.St1.Commands.Responses
{
    /// <summary>
    /// Odpowiedź na komendę odczytu wersji oprogramowania.
    /// </summary>
    public class ProtCmdGetSoft : CommandDataResponse<CommandCode, AT_WMBUS_06.StatusCodes>
    {
        /// <summary>
        /// Zwraca kod komendy.
        /// </summary>
        public override CommandCode Code
        {
            // Response to ProtCmdGetSoft; only the code is defined, so any payload is not parsed
            // here.
            get { return AT.Communication.Protocols.St1.CommandCode.ProtCmdGetSoft; }
        }
    }
}
