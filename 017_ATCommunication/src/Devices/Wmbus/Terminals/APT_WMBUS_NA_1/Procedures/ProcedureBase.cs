/*
 * Procedure base that passes the handler, terminal device and attempt limit to the shared
 * ProcedureBase and fixes Timeout from a constructor argument.
 */
using System;
using AT.Communication.Procedures.Bases;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Procedures
{
    public abstract class ProcedureBase : global::AT.Communication.Procedures.Bases.Procedures.ProcedureBase
    {
        protected ProcedureBase(CommunicationHandlerBase communicationHandler, Device terminalDevice, int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts)
        {
            // Timeout is get-only, so the value given here holds for the procedure's whole life.
            Timeout = timeout;
        }

        protected override TimeSpan Timeout { get; }
    }
}
