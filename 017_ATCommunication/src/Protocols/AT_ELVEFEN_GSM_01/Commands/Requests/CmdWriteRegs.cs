using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Requests
{
    /// <summary>
    /// The payload is a raw register block whose layout is not interpreted here.
    /// </summary>
    public class CmdWriteRegs : CommandDataRequest<byte>
    {
        /// <summary>
        /// Gets the registers data.
        /// </summary>
        public byte[] RegistersData { get; protected set; } 

        /// <summary>
        /// Gets the command code.
        /// </summary>
        public override byte Code
        {
            get { return CommandCodes.WriteRegisters; }
        }

        public CmdWriteRegs(byte[] registersData)
        {
            RegistersData = registersData;
        }

        public CmdWriteRegs()
        {
        }

        #region Implementation of CmdBase<byte>

        /// <summary>
        /// Decodes the data to result of the command.
        /// </summary>
        protected override void OnDecode(byte[] encodedData)
        {
            // The decoded bytes are kept by reference as the register data.
            RegistersData = encodedData;
        }

        /// <summary>
        /// Encodes the command and returns encoded data with command code.
        /// </summary>
        protected override byte[] OnEncode()
        {
            return RegistersData;
        }

        #endregion
    }
}
