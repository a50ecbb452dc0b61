/*
 * Procedure that queues one TurnOnOffStorageSleepMode command, forwarding the command code and
 * minutes; the attempt limit and timeout are passed to ProcedureBase.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Commands;
using AT.Communication.Procedures.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Procedures
{
    public class TurnOnOffStorageSleepMode : ProcedureBase
    {
        public TurnOnOffStorageSleepMode(CommunicationHandlerBase communicationHandler, Device terminalDevice, int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout, TurnOnStorageModeCommandsCodes command, byte minutes)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
            // The code and minutes go to the command unchanged; no range check is made here.
            AppendCommand(new Commands.TurnOnOffStorageSleepMode(terminalDevice, command, minutes));
        }
    }
}
