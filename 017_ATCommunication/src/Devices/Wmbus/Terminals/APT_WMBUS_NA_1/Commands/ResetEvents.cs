/*
 * Command that resets events by sending Device.GetResetEventsFrame for the ResetEventEntry list
 * given at construction.
 */
using System.Collections.Generic;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Commands
{
    internal class ResetEvents : CommandBase
    {
        private readonly IList<ResetEventEntry> _eventSettings;

        public ResetEvents(Device terminalDevice, IList<ResetEventEntry> eventSettings)
            : base(terminalDevice)
        {
            // Null becomes an empty list, so the frame builder never gets null; a non-null list is
            // stored by reference.
            _eventSettings = eventSettings ?? new List<ResetEventEntry>();
        }

        #region Overrides of CommandBase

        protected override FrameBase CreateFrame(TerminalDeviceBase terminalDevice)
        {
            return ((Device)terminalDevice).GetResetEventsFrame(_eventSettings);
        }

        #endregion
    }
}
