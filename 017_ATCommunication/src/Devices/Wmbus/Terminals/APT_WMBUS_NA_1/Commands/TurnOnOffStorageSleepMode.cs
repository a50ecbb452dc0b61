/*
 * Command that turns storage/sleep mode on or off: the command code and minutes chosen at
 * construction go to Device.GetTurnOnOffStorageSleepModeFrame, and CommandBase decodes the reply.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Commands
{
    internal class TurnOnOffStorageSleepMode : CommandBase
    {
        private readonly TurnOnStorageModeCommandsCodes _command;
        /// <summary>
        /// As a byte, this limits the caller's value to 0–255 minutes; it is passed on unchecked.
        /// </summary>
        private readonly byte _minutes;

        public TurnOnOffStorageSleepMode(Device terminalDevice, TurnOnStorageModeCommandsCodes command, byte minutes)
            : base(terminalDevice)
        {
            _command = command;
            _minutes = minutes;
        }

        #region Overrides of CommandBase

        protected override FrameBase CreateFrame(TerminalDeviceBase terminalDevice)
        {
            return ((Device)terminalDevice).GetTurnOnOffStorageSleepModeFrame(_command, _minutes);
        }

        #endregion
    }
}
