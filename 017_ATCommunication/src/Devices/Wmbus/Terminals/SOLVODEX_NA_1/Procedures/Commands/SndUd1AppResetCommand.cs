/*
 * Holds one application select byte and has the device build its SND_UD application reset frame
 * from it when the command runs. SendFrameCommand checks the answer.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands.Bases;
using AT.Communication.Protocols.Wmbus;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands
{
    /// <summary>
    /// SND_UD application reset with the given application select byte.
    /// </summary>
    internal class SndUd1AppResetCommand : SendFrameCommand
    {
        private readonly byte _applicationSelect;

        public SndUd1AppResetCommand(Device terminalDevice, byte applicationSelect)
            : base(terminalDevice)
        {
            // Any byte value is accepted, because no range is checked here.
            _applicationSelect = applicationSelect;
        }

        protected override Frame CreateFrame(Device terminalDevice)
        {
            return terminalDevice.GetFrameSndUd1AppReset(_applicationSelect);
        }
    }
}
