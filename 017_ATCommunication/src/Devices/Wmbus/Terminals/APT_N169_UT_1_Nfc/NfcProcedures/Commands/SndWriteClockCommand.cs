namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1_Nfc.NfcProcedures.Commands
{
    using APT_N169_UT_1_Nfc.NfcProcedures.Commands;

    using AT.Communication.Protocols.AptN169Ut1NfcV;

    /// <summary>This class encapsules the command to send a write clock command after n169 UT 1 Nfc as a NfcV frame.</summary>
    internal class SndWriteClockCommand : SendNfcFrameCommand
    {
        /// <summary>Initializes a new instance of the <see cref="SndWriteClockCommand" /> class.</summary>
        /// <param name="terminalDevice">the terminal device.</param>
        public SndWriteClockCommand(Device terminalDevice)
            : base(terminalDevice, true)
        {
        }

        /// <summary>This method creates a write clock NfcV frame.</summary>
        /// <param name="terminalDevice">The terminal device.</param>
        /// <returns>The write clock NfcV frame.</returns>
        protected override NfcVFrame CreateFrame(Device terminalDevice)
        {
            // The terminal device builds the frame content; this override only picks which request
            // the shared NFC sending logic in the base class passes on to the terminal.
            return terminalDevice.GetNfcFrameWriteClockCommand();
        }
    }
}
