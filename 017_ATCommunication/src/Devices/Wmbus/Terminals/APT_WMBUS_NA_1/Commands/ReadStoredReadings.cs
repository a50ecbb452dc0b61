/*
 * Command requesting stored readings via Device.GetReadStoredReadingsFrame; CommandBase decodes
 * the reply into the device and reports success.
 */
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Commands
{
    internal class ReadStoredReadings : CommandBase
    {
        public ReadStoredReadings(Device terminalDevice)
            : base(terminalDevice)
        {
        }

        #region Overrides of CommandBase

        /// <summary>
        /// The cast requires the APT_WMBUS_NA_1 Device; any other device type throws
        /// InvalidCastException.
        /// </summary>
        protected override FrameBase CreateFrame(TerminalDeviceBase terminalDevice)
        {
            return ((Device)terminalDevice).GetReadStoredReadingsFrame();
        }

        #endregion
    }
}
