/*
 * Response object that Frame creates for the clear-register-with-mask code. It only supplies that
 * command code on top of the generic response.
 */
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Registers;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Responses
{
    internal class ClearRegistersWithMask:CommandDataResponse<byte, byte>
    {
        /// <summary>
        /// Код команды.
        /// </summary>
        public override byte Code { get { return CommandCodes.ClearRegisterWithMask; } }
    }
}
