/*
 * Request that only supplies the BootMassErase command code, 0x42, with no properties or encode
 * and decode overrides.
 */
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Requests
{
    public class CmdBootMassErase : CommandDataRequest<byte>
    {
        /// <summary>
        /// Gets the command code.
        /// </summary>
        public override byte Code
        {
            get { return CommandCodes.BootMassErase; }
        }
    }
}
