/*
 * Keeps the clock value to send and has the device build the SND_UD set-clock frame from it when
 * the command runs. The answer's status is checked by SendFrameCommand.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands.Bases;
using AT.Communication.Protocols.Wmbus;
using SystemClock = AT.Communication.Protocols.Wmbus.Oms.Data.SystemClock;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands
{
    /// <summary>
    /// SND_UD frame setting the device clock.
    /// </summary>
    internal class SndUd1SetClockCommand : SendFrameCommand
    {
        private readonly SystemClock _systemClock;

        public SndUd1SetClockCommand(Device terminalDevice, SystemClock systemClock)
            : base(terminalDevice)
        {
            // The clock is checked for null here, so the error appears when the command is
            // created, not when it is sent.
            if (systemClock == null)
            {
                throw new ArgumentNullException(nameof(systemClock));
            }
            _systemClock = systemClock;
        }

        protected override Frame CreateFrame(Device terminalDevice)
        {
            return terminalDevice.GetFrameSndUd1SetClock(_systemClock);
        }
    }
}
