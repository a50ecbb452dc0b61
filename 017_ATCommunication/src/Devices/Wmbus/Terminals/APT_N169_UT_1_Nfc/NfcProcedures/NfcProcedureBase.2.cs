/*
 * Base for procedures run on the NFC terminal device, with a five-minute timeout. TerminalDevice
 * returns the base device cast to the NFC Device, so using it with another device type throws
 * InvalidCastException.
 */
using System;
using AT.Communication.Procedures.Bases;
using AT.Communication.Procedures.Bases.Procedures;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1_Nfc.NfcProcedures
{
    public abstract class NfcProcedureBase : ProcedureBase
    {
        protected override TimeSpan Timeout
        {
            get { return new TimeSpan(0, 0, 5, 0); }
        }
        public new Device TerminalDevice
        {
            get { return (Device) base.TerminalDevice; }
        }

        protected NfcProcedureBase(CommunicationHandlerBase communicationHandler, TerminalDeviceBase terminalDevice)
            : base(communicationHandler, terminalDevice, 1)
        {
        }
    }
}
