/*
 * Procedure that queues one ReadStoredReadings command for the device; the attempt limit and
 * timeout are passed to ProcedureBase.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Commands;
using AT.Communication.Procedures.Bases;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Procedures
{
    public class ReadStoredReadings : ProcedureBase
    {
        public ReadStoredReadings(CommunicationHandlerBase communicationHandler, Device terminalDevice, int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
            // The single command is appended during construction.
            AppendCommand(new Commands.ReadStoredReadings(terminalDevice));
        }
    }
}
