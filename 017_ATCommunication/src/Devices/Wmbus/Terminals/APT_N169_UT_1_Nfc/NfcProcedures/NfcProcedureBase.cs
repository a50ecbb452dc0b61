/*
 * Abstract base for procedures that work through the NFC Device, giving derived procedures that
 * device type and a five-minute timeout.
 */
using System;
using System.Threading;
using AT.Communication.Procedures.Bases;
using AT.Communication.Procedures.Bases.Procedures;
using AT.Communication.Protocols.AptN169Ut1NfcV;
using AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Requests;
using AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Responses;
using AT.Communication.Protocols.CommandsData;
using AT.Prototypes;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1_Nfc.NfcProcedures
{
    public abstract class NfcProcedureBase : ProcedureBase
    {
        /// <summary>
        /// The cast throws InvalidCastException when the base terminal device is not this NFC
        /// Device; "new" hides the base member only for references typed as NfcProcedureBase.
        /// </summary>
        public new Device TerminalDevice => (Device)base.TerminalDevice;

        /// <summary>
        /// Arguments are days, hours, minutes and seconds, so this is 5 minutes.
        /// </summary>
        protected override TimeSpan Timeout => new TimeSpan(0, 0, 5, 0);

        protected NfcProcedureBase(CommunicationHandlerBase communicationHandler, TerminalDeviceBase terminalDevice)
            : base(communicationHandler, terminalDevice, 1)
        {
        }
    }
}
