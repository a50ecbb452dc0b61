/*
 * Int-based command codes. Status and configuration use the consecutive range 0x21–0x28, and the
 * programming commands sit at 0x3E and 0x3F.
 */
namespace AT.Communication.Protocols.Gprs2Uart
{
    public enum CommandCodes
    {
        CmdCommDevStatus = 0x21,
        CmdCommDevConnectionStatus = 0x22,
        CmdCommDevReadSimInfo = 0x23,
        CmdCommDevReadServerList = 0x24,
        CmdCommDevSetServer = 0x25,
        CmdCommDevSetPin = 0x26,
        CmdCommDevSetPuk = 0x27,
        CmdCommDevSetApnName = 0x28,
        CmdCommDevSwitchToProg = 0x3E,
        CmdCommDevProgFlash = 0x3F
    }
    }
