namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1_Nfc.NfcProcedures.Helpers
{
    /// <summary>
    /// Nfc frame available data length provider
    /// </summary>
    internal class NfcFrameAvailableDataLengthProvider
    {
        /// <summary>
        /// Data bytes in one NFC request frame. ResponseLengthChecker keeps its own copy of this
        /// value.
        /// </summary>
        public static int AvailableDataLength => 253;
    }
}
