/*
 * Ceris base procedure that keeps the timeout passed by each concrete procedure. It forwards the
 * other arguments to the shared base.
 */
using AT.Communication.Procedures.Bases;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures
{
    public abstract class ProcedureBase : AT.Communication.Procedures.Bases.Procedures.ProcedureBase
    {
        protected ProcedureBase(CommunicationHandlerBase communicationHandler, Device terminalDevice, int maxNumberOfDeviceConnectionAttempts, TimeSpan timeout)
            : base(communicationHandler, terminalDevice, maxNumberOfDeviceConnectionAttempts)
        {
            Timeout = timeout;
        }

        /// <summary>
        /// Get-only, so the value set in the constructor holds for the procedure's lifetime.
        /// </summary>
        protected override TimeSpan Timeout { get; }
    }
}
