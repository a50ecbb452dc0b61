/*
 * Response counterpart of the St1 diagnostic request. It only supplies the command code, and St1
 * Frame.OnEncode sets bit 7 of that code byte when sending it.
 */
using AT.Communication.Protocols.AT_WMBUS_06;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.St1.Commands.Responses
{
    internal class ProtCmdDiagnostic : CommandDataResponse<CommandCode, AT_WMBUS_06.StatusCodes>
    {
        /// <summary>
        /// Zwraca kod komendy.
        /// </summary>
        public override CommandCode Code
        {
            get { return AT.Communication.Protocols.St1.CommandCode.ProtCmdDiagnostic; }
        }
    }
}
