/*
 * Stores two lists of register numbers, one to write and one to select for the next readout, and
 * passes both unchanged to the device when the frame is built. Nothing here enumerates them, so a
 * deferred sequence is evaluated no earlier than when the frame is built.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands.Bases;
using AT.Communication.Protocols.Wmbus;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands
{
    /// <summary>
    /// SND_UD frame writing the given registers and selecting the given ones for the next readout; either list may be null.
    /// </summary>
    internal class SndUd1WriteCommand : SendFrameCommand
    {
        private readonly IEnumerable<byte> _numbersOfRegistersToWrite;
        private readonly IEnumerable<byte> _numbersOfRegistersToSelectForReadout;

        public SndUd1WriteCommand(Device terminalDevice, IEnumerable<byte> numbersOfRegistersToWrite, IEnumerable<byte> numbersOfRegistersToSelectForReadout)
            : base(terminalDevice)
        {
            _numbersOfRegistersToWrite = numbersOfRegistersToWrite;
            _numbersOfRegistersToSelectForReadout = numbersOfRegistersToSelectForReadout;
        }

        /// <summary>
        /// SendFrameCommand.OnRun calls this each time the command runs, so every run builds a new
        /// frame.
        /// </summary>
        protected override Frame CreateFrame(Device terminalDevice)
        {
            return terminalDevice.GetFrameSndUd1ToWrite(_numbersOfRegistersToWrite, _numbersOfRegistersToSelectForReadout);
        }
    }
}
