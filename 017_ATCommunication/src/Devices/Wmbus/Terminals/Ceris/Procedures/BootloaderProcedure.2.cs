/*
 * Builds a procedure that sends the bootloader operation through SendFrameCommand and then a
 * SndNkeCommand. Both are appended in the constructor, in that order.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands;
using AT.Communication.Procedures.Bases;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures
{
    public class BootloaderProcedure : ProcedureBase
    {
        public BootloaderProcedure(CommunicationHandlerBase communicationHandler, Device terminalDevice, int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
            // Bootloader is not one of the read operations, so SendFrameCommand builds it with
            // GetSndUd1Frame even if useSndUd2 were true.
            AppendCommand(new SendFrameCommand(OperationCodes.Bootloader, false, terminalDevice, false));
            // This is the only procedure in these files that passes an explicit second argument
            // (false) to SndNkeCommand instead of taking its default.
            AppendCommand(new SndNkeCommand(terminalDevice, false));
        }
    }
}
