/*
 * Byte command codes that repeat the Gprs2Uart set and add CmdCommDevReadRegisters at 0x29, right
 * after 0x21–0x28; the programming commands stay at 0x3E and 0x3F.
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
