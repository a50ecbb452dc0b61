/*
 * Command codes for the converter link. Unknown is -1, outside the 0x00–0x0E range of real codes,
 * so it can stand for an unrecognised code without matching one.
 */
namespace AT.Communication.Protocols.AT_WMBUS_06.Commands
{
    public enum CommandCode
    {
        Unknown = -1,

        Konv2CmdListienWmbus=0x00,
        Konv2CmdListienAndSendWmbus=0x01,
        Konv2CmdReadDevices=0x02,
        Konv2CmdClearDevices=0x03,
        Konv2CmdStatus=0x04,
        Konv2CmdSetAfcOffset=0x05,
        Konv2CmdReadAfcOffset=0x06,
        Konv2CmdRamTest=0x07,

        /// <summary>
        /// Codes 0x09–0x0B and 0x0C–0x0E each form a Begin, middle and End triple.
        /// </summary>
        Konv2CmdListOfDevices=0x08,
        Konv2CmdBeginUpdateListOfDevices=0x09,
        Konv2CmdUpdateListOfDevices=0x0A,
        Konv2CmdEndUpdateListOfDevices=0x0B,

        Konv2CmdBeginSoftUpgrade=0x0C,
        Konv2CmdSoftUpgrade=0x0D,
        Konv2CmdEndSoftUpgrade=0x0E
    }
}
