/*
 * Command requesting stored events: the ReadEventsFlags chosen at construction are passed to
 * Device.GetReadStoredEventsFrame, and CommandBase decodes the reply.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Commands
{
    internal class ReadStoredEvents : CommandBase
    {
        /// <summary>
        /// Which events to request; passed through unchanged to the frame builder.
        /// </summary>
        private readonly ReadEventsFlags _events;

        public ReadStoredEvents(Device terminalDevice, ReadEventsFlags events)
            : base(terminalDevice)
        {
            _events = events;
        }

        #region Overrides of CommandBase

        protected override FrameBase CreateFrame(TerminalDeviceBase terminalDevice)
        {
            return ((Device)TerminalDevice).GetReadStoredEventsFrame(_events);
        }

        #endregion
    }
}
