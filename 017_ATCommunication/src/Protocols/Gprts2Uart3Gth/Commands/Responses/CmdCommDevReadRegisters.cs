/*
 * Decodes the register reply by keeping the whole payload as RegisterData, with no length check or
 * parsing; interpreting the bytes is left to the caller. Null input throws ArgumentNullException.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using CommandCodes = AT.Communication.Protocols.Gprs2Uart.CommandCodes;
using StatusCodes = AT.Communication.Protocols.Gprs2Uart.StatusCodes;

namespace AT.Communication.Protocols.Gprts2Uart3Gth.Commands.Responses
{
    public class CmdCommDevReadRegisters : CommandDataResponse<CommandCodes, StatusCodes>
    {
        public byte[] RegisterData { get; private set; }

        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevReadRegisters; }
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            RegisterData = encodedData;
        }
    }
}
