/*
 * Procedure that queues one WriteConfiguration command with the summer-time flag, reset settings
 * and fields; the attempt limit and timeout are passed to ProcedureBase.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Commands;
using AT.Communication.Procedures.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Procedures
{
    public class WriteConfiguration : ProcedureBase
    {
        public WriteConfiguration(CommunicationHandlerBase communicationHandler, Device terminalDevice, int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout, bool isShiftOfSummerTime, ResetSettings resetSettings, IList<FieldBase> fields)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts, timeout)
        {
            // A null fields list is accepted because the command substitutes an empty list;
            // resetSettings passes through as given.
            AppendCommand(new Commands.WriteConfiguration(terminalDevice, isShiftOfSummerTime, resetSettings, fields));
        }
    }
}
