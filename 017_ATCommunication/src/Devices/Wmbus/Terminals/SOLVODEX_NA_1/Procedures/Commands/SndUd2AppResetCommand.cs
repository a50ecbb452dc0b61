using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands.Bases;
using AT.Communication.Protocols.Wmbus;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands
{
    /// <summary>
    /// SND_UD2 application reset with the given application select byte, which selects the register set to read.
    /// </summary>
    internal class SndUd2AppResetCommand : SendFrameCommand
    {
        private readonly byte _applicationSelect;

        public SndUd2AppResetCommand(Device terminalDevice, byte applicationSelect)
            : base(terminalDevice)
        {
            _applicationSelect = applicationSelect;
        }

        protected override Frame CreateFrame(Device terminalDevice)
        {
            return terminalDevice.GetFrameSndUd2AppReset(_applicationSelect);
        }
    }
}
