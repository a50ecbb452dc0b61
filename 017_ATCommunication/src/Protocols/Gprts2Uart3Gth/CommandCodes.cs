/*
 * Byte form of the Gprs2Uart command codes with equal values, plus CmdCommDevReadRegisters at
 * 0x29, the slot right after 0x28.
 */
namespace AT.Communication.Protocols.Gprts2Uart3Gth
{
    public enum CommandCodes : byte
    {
        CmdCommDevStatus = 0x21,

        CmdCommDevConnectionStatus = 0x22,

        CmdCommDevReadSimInfo = 0x23,

        CmdCommDevReadServerList = 0x24,

        CmdCommDevSetServer = 0x25,

        CmdCommDevSetPin = 0x26,

        CmdCommDevSetPuk = 0x27,

        CmdCommDevSetApnName = 0x28,

        CmdCommDevReadRegisters = 0x29,

        CmdCommDevSwitchToProg = 0x3E,

        CmdCommDevProgFlash = 0x3F
    }
}
