/*
 * Int command codes with Unknown fixed at -1 and the rest numbered implicitly.
 */
namespace AT.Communication.Protocols.AT_WMBUS_06.Commands
{
    public enum CommandCode : int
    {
        Unknown = -1,

        /// <summary>
        /// Numbering continues from Unknown, so this is 0 and the list ends with
        /// Konv2CmdEndSoftUpgrade at 14; reordering lines changes values.
        /// </summary>
        Konv2CmdListienWmbus,

        Konv2CmdListienAndSendWmbus,

        Konv2CmdReadDevices,

        Konv2CmdClearDevices,

        Konv2CmdStatus,

        Konv2CmdSetAfcOffset,

        Konv2CmdReadAfcOffset,

        Konv2CmdRamTest,

        Konv2CmdListOfDevices,

        Konv2CmdBeginUpdateListOfDevices,

        Konv2CmdUpdateListOfDevices,

        Konv2CmdEndUpdateListOfDevices,

        Konv2CmdBeginSoftUpgrade,

        Konv2CmdSoftUpgrade,

        Konv2CmdEndSoftUpgrade
    }
}
