/*
 * Reuses SleepProcedure to send a time. It passes zero cycles, false for sleep till end of day,
 * and timeToSet, which cannot be null here.
 */
using System;
using AT.Communication.Procedures.Bases;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures
{
    public class SetTimeProcedure : SleepProcedure
    {
        public SetTimeProcedure(CommunicationHandlerBase communicationHandler, DateTime timeToSet, Device terminalDevice, int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout)
            : base(communicationHandler, 0, false, timeToSet, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
        }
    }
}
