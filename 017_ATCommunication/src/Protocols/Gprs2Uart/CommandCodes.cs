/*
 * Consecutive codes 0x21 to 0x28, then 0x3E and 0x3F; Gprts2Uart3Gth repeats these values as bytes
 * and adds 0x29.
 */
namespace AT.Communication.Protocols.Gprs2Uart
{
    public enum CommandCodes : int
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
