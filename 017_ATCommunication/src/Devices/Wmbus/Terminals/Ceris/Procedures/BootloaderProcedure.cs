/*
 * Builds a two-command procedure that the base class runs in order: a SendFrameCommand carrying
 * OperationBootloader, then an SndNkeCommand.
 */
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands;
using AT.Communication.Procedures.Bases;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures
{
    public class BootloaderProcedure : ProcedureBase
    {
        public BootloaderProcedure(CommunicationHandlerBase communicationHandler, Device terminalDevice, int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
            // OperationBootloader is not among the codes listed in SendFrameCommand's switch, so
            // the false useSndUd2 changes nothing and GetSndUd1Frame builds this frame.
            AppendCommand(new SendFrameCommand(OperationCodes.OperationBootloader, false, terminalDevice, false));
            AppendCommand(new SndNkeCommand(terminalDevice, false));
        }
    }
}
