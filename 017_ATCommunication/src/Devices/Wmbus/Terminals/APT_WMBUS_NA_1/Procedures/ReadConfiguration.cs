/*
 * Public procedure that queues a single ReadConfiguration command for the device, passing the
 * connection-attempt limit and timeout to ProcedureBase.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Commands;
using AT.Communication.Procedures.Bases;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Procedures
{
    public class ReadConfiguration : ProcedureBase
    {
        public ReadConfiguration(CommunicationHandlerBase communicationHandler, Device terminalDevice, int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
            // Commands.ReadConfiguration is qualified because the bare name would mean this
            // procedure class.
            AppendCommand(new Commands.ReadConfiguration(terminalDevice));
        }
    }
}
