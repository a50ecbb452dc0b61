/*
 * Procedure that queues one TurnOnFirmwareUpdateMode command for the device; the attempt limit and
 * timeout are passed to ProcedureBase.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Commands;
using AT.Communication.Procedures.Bases;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Procedures
{
    public class TurnOnFirmwareUpdateMode : ProcedureBase
    {
        public TurnOnFirmwareUpdateMode(CommunicationHandlerBase communicationHandler, Device terminalDevice, int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
            // Qualified with Commands. because the bare name resolves to this procedure class.
            AppendCommand(new Commands.TurnOnFirmwareUpdateMode(terminalDevice));
        }
    }
}
