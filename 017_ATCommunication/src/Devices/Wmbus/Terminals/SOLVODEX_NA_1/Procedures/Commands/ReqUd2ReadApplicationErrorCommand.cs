using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands.Bases;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases.Commands;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Commands
{
    /// <summary>
    /// REQ_UD2 read after an answer reported AnyApplicationError: the answer carries the application error, which the device stores in ApplicationErrorCode.
    /// </summary>
    internal class ReqUd2ReadApplicationErrorCommand : SendFrameCommand
    {

        public ReqUd2ReadApplicationErrorCommand(Device terminalDevice)
            : base(terminalDevice)
        {

        }

        protected override Frame CreateFrame(Device terminalDevice)
        {
            return terminalDevice.GetFrameReqUd2ReadRequest();
        }

        /// <summary>
        /// Always completes with DeviceApplicationError, since the read only runs after the device
        /// reported one; the device's decode error, which names the code, is the inner exception.
        /// The answer's own status is not looked at, so it cannot start another read.
        /// </summary>
        internal override void ResponseReceived(FrameBase frameBase)
        {
            var wmbusFrame = ExtractWmbusFrame(frameBase);
            TerminalDevice.Decode(wmbusFrame);
            OnCompleted(CommandStatus.Error, new AtException(AtErrorCodes.DeviceApplicationError, TerminalDevice.Error));
        }
    }
}
