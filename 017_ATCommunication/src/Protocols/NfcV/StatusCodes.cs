namespace AT.Communication.Protocols.NfcV
{
    /// <summary>
    /// The codes are single bytes from 0 to 5. The class only holds constants and is used by name,
    /// not as an instance.
    /// </summary>
    public class StatusCodes
    {
        /// <summary>
        /// Job done
        /// </summary>
        public const byte Ok = 0x00;

        /// <summary>
        /// No response to the Nfc interrogation
        /// </summary>
        public const byte NoResponse = 0x01;

        /// <summary>
        /// Error of Nfc communication
        /// </summary>
        public const byte NfcError = 0x02;

        /// <summary>
        /// Job canceled 
        /// </summary>
        public const byte Canceled = 0x03;

        /// <summary>
        /// Response with errors
        /// </summary>
        public const byte ResponseWithErrors = 4;

        /// <summary>
        /// Transaction completed
        /// </summary>
        public const byte TransactionCompleted = 5;
    }
}
