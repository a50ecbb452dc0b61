using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Requests
{
    /// <summary>
    /// The payload is just the list of register numbers, one byte each.
    /// </summary>
    public class CmdReadRegs : CommandDataRequest<byte>
    {

        /// <summary>
        /// Gets the registers numbers.
        /// </summary> 
        public byte[] RegistersNumbers { get; private set; }

        /// <summary>
        /// Gets the command code.
        /// </summary>
        public override byte Code
        {
            get { return CommandCodes.ReadRegisters; }
        }

        public CmdReadRegs(byte[] registersNumbers)
        {
            RegistersNumbers = registersNumbers;
        }

        public CmdReadRegs()
        {
        }

        #region Implementation of CmdBase<byte>

        /// <summary>
        /// Decodes the data to result of the command.
        /// </summary>
        protected override void OnDecode(byte[] encodedData)
        {
            // The array is kept as given and not copied, so later changes to the caller's buffer
            // show through.
            RegistersNumbers = encodedData;
        }

        /// <summary>
        /// Encodes the command and returns encoded data with command code.
        /// </summary>
        protected override byte[] OnEncode()
        {
            // The stored array is returned as is; a null array is treated by Frame as an empty
            // payload.
            return RegistersNumbers;
        }

        #endregion
    }
}
