/*
 * A bootloader request with no payload of its own. It only fixes the command code and leaves
 * encoding and decoding to the inherited behaviour.
 */
using AT.Communication.Protocols.APT_VERTI_1.Commands.Commands;
using AT.Communication.Protocols.APT_VERTI_1.Enums;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Na1BootloaderCommands
{
    public class Na1AbortProgramming
        : CommandBase
    {
        public override CommandCodes Code => CommandCodes.Na1AbortProgramming;

        public Na1AbortProgramming()
        { }

        public Na1AbortProgramming(byte[] encodedData) : base(encodedData)
        { }
    }
}
