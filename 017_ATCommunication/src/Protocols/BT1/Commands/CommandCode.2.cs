/*
 * Command codes for the link. Unknown is -1, outside the byte range, and marks an unrecognised
 * code. Plain commands take 0x00–0x0F. The listen variants 0x41 and 0x42 equal 0x40 OR'd with the
 * codes of the same-named commands 0x01 and 0x02.
 */
namespace AT.Communication.Protocols.BT1.Commands
{
    public enum CommandCode
    {
        Unknown = -1,
        PsionCmdBreakAll = 0x00,
        PsionCmdSaveReadRegCfg = 0x01,
        PsionCmdSaveReadRegT2 = 0x02,

        PsionCmdProgData = 0x04,
        PsionCmdProgStart = 0x05,
        PsionCmdProgEnd = 0x06,

        PsionCmdListienCfgFrames = 0x07,
        PsionCmdStatus = 0x08,

        PsionCmdRemoteCommand = 0x09,
        PsionCmdRemoteCommandBroadcast = 0x0A,

        PsionCmdGetBtname = 0x0B,
        PsionCmdSetBtname = 0x0C,

        PsionCmdGetAfcOffset = 0x0D,
        PsionCmdSetAfcOffset = 0x0E,

        PsionCmdSetAesKey = 0x0F,

        PsionCmdListienWmbus = 0x40,
        PsionCmdSaveReadRegCfgListenWmbus = 0x41,
        PsionCmdSaveReadRegT2AndListenWmbus = 0x42
    }
}
