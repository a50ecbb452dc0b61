/*
 * A SleepProcedure fixed to zero cycles and sleepTillEndOfDay false. The caller supplies only the
 * time, which here must be non-null.
 */
using AT.Communication.Procedures.Bases;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures
{
    public class SetTimeProcedure : SleepProcedure
    {
        public SetTimeProcedure(
            CommunicationHandlerBase communicationHandler,
            DateTime timeToSet,
            Device terminalDevice,
            int maxNumberOfDeviceConnectionAttempts,
            TimeSpan timeout)
            : base(communicationHandler, 0, false, timeToSet, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
        }
    }
}
