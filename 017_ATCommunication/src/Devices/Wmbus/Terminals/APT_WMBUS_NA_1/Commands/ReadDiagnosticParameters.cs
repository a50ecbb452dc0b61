/*
 * Command requesting diagnostic parameters via Device.GetReadDiagnosticParametersFrame; the reply
 * is decoded into the device by CommandBase.
 */
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Commands
{
    internal class ReadDiagnosticParameters : CommandBase
    {
        public ReadDiagnosticParameters(Device terminalDevice)
            : base(terminalDevice)
        {
        }

        #region Overrides of CommandBase

        /// <summary>
        /// Uses the command's TerminalDevice property, not the terminalDevice argument, as the
        /// frame source.
        /// </summary>
        protected override FrameBase CreateFrame(TerminalDeviceBase terminalDevice)
        {
            return ((Device)TerminalDevice).GetReadDiagnosticParametersFrame();
        }

        #endregion
    }
}
