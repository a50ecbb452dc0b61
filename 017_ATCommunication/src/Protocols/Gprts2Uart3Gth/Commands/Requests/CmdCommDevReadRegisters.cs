/*
 * Request that asks for registers by code; the given code bytes are sent unchanged as the payload.
 * The parameterless constructor leaves RegistersCodes null, so OnEncode then returns null rather
 * than an empty array.
 */
using AT.Communication.Protocols.CommandsData;
using CommandCodes = AT.Communication.Protocols.Gprs2Uart.CommandCodes;

namespace AT.Communication.Protocols.Gprts2Uart3Gth.Commands.Requests
{
    public class CmdCommDevReadRegisters : CommandDataRequest<CommandCodes>
    {
        /// <summary>
        /// Specifies, which register need to be send back
        /// </summary>
        public byte[] RegistersCodes { get; private set; }

        public CmdCommDevReadRegisters(byte[] regNumbers)
        {
            RegistersCodes = regNumbers;
        }

        public CmdCommDevReadRegisters()
        {
        }

        public override CommandCodes Code
        {
            get { return CommandCodes.CmdCommDevReadRegisters; }
        }

        protected override byte[] OnEncode()
        {
            return RegistersCodes;
        }
    }
}
