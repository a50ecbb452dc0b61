using System.Text;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Requests
{
    /// <summary>
    /// The payload is fixed at 8 bytes: a 4-byte start address, then a 4-byte byte count.
    /// </summary>
    public class CmdCalculateFlashCrc : CommandDataRequest<byte>
    {
        /// <summary>
        /// Gets the MemoryAddress.
        /// </summary>
        public uint MemoryAddress { get; private set; }

        /// <summary>
        /// Gets the BytesCount.
        /// </summary>
        public uint BytesCount { get; private set; }

        /// <summary>
        /// Gets the command code.
        /// </summary>
        public override byte Code
        {
            get { return CommandCodes.CalculateFlashCrc; }
        }

        public CmdCalculateFlashCrc(uint memoryAddress, uint bytesCount)
        {
            MemoryAddress = memoryAddress;
            BytesCount = bytesCount;
        }

        public CmdCalculateFlashCrc()
        {
        }

        public override string ToString()
        {
            return string.Format("{0}; MemoryAddress: {1}; BytesCount {2}", base.ToString(), MemoryAddress, BytesCount);
        }

        #region Implementation of CmdBase<byte>

        /// <summary>
        /// Decodes the data to result of the command.
        /// </summary>
        protected override void OnDecode(byte[] encodedData)
        {
            // Decode needs at least 8 bytes and reads them in the same order and byte order used
            // by OnEncode.
            MemoryAddress = encodedData.ToUInt32(0, true);
            BytesCount = encodedData.ToUInt32(4, true);
        }

        /// <summary>
        /// Encodes the command and returns encoded data with command code.
        /// </summary>
        protected override byte[] OnEncode()
        {
            var ret = new byte[8];
            BitConverterExtension.GetBytes(MemoryAddress, true, ret, 0);
            BitConverterExtension.GetBytes(BytesCount, true, ret, 4);
            return ret;
        }

        #endregion
    }
}
