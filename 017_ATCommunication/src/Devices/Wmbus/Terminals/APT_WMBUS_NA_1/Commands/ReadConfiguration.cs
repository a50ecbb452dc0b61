/*
 * Command requesting the configuration via Device.GetReadConfigurationFrame; CommandBase decodes
 * the reply into that device and completes successfully.
 */
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Commands
{
    internal class ReadConfiguration : CommandBase
    {
        public ReadConfiguration(Device terminalDevice)
            : base(terminalDevice)
        {
        }

        #region Overrides of CommandBase

        /// <summary>
        /// Each call asks the device for the frame.
        /// </summary>
        protected override FrameBase CreateFrame(TerminalDeviceBase terminalDevice)
        {
            return ((Device)terminalDevice).GetReadConfigurationFrame();
        }

        #endregion
    }
}
