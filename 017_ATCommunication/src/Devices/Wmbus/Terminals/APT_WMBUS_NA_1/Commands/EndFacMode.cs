/*
 * Command whose request is the frame from Device.GetEndFacModeFrame; CommandBase decodes the reply
 * and completes the command.
 */
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Commands
{
    internal class EndFacMode : CommandBase
    {
        public EndFacMode(Device terminalDevice)
            : base(terminalDevice)
        {
        }

        #region Overrides of CommandBase

        /// <summary>
        /// The cast assumes the passed device is the APT_WMBUS_NA_1 Device.
        /// </summary>
        protected override FrameBase CreateFrame(TerminalDeviceBase terminalDevice)
        {
            return ((Device)terminalDevice).GetEndFacModeFrame();
        }

        #endregion
    }
}
