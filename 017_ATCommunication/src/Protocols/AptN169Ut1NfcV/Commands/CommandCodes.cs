/*
 * Byte command codes shared by the NFC-V request and response classes and by NfcVFrame's decode
 * switches.
 */
namespace AT.Communication.Protocols.AptN169Ut1NfcV.Commands
{
    public class CommandCodes
    {
        public const byte CmdReadDevice        = 0x01;
        public const byte CmdWriteDevice       = 0x02;
        public const byte CmdWriteClock        = 0x03;
        public const byte CmdReadIdentification = 0x04;
    }
}
