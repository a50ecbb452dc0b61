/*
 * Request carrying a flash address and a block of program data. The payload is the 4-byte address
 * followed by the data bytes, and both sides convert the address with the same flag so encoding
 * and decoding agree.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Requests
{
    public class CmdBootProgramMemoryAndVerify : CommandDataRequest<byte>
    {
        /// <summary>
        /// Gets the MemoryAddress.
        /// </summary>
        public uint MemoryAddress { get; set; }

        /// <summary>
        /// Gets PrgData.
        /// </summary>
        public byte[] ProgData { get; set; }

        /// <summary>
        /// Gets the command code.
        /// </summary>
        public override byte Code
        {
            get { return CommandCodes.BootProgramMemoryAndVerify; }
        }

        public CmdBootProgramMemoryAndVerify(uint memoryAddress, byte[] progData)
        {
            MemoryAddress = memoryAddress;
            ProgData = progData;
        }

        public CmdBootProgramMemoryAndVerify()
        {
        }

        #region Implementation of CommandDataRequest<byte>

        protected override void OnDecode(byte[] encodedData)
        {
            // 1540 is the 1536-byte data limit of OnEncode plus the 4 address bytes.
            if (encodedData.Length > 1540)
            {
                throw new FormatException(string.Format("Invalid Data length, expceted value: {0} current value: {1}", "less or equal " + 1540, encodedData.Length));
            }
            MemoryAddress = encodedData.ToUInt32(0, true);
            // Everything after the address is program data, so a 20-byte payload gives 16 data
            // bytes.
            ProgData = encodedData.GetSubArray(4, encodedData.Length - 4);
            
        }

        protected override byte[] OnEncode()
        {
            // ProgData must be set before encoding, since a null array throws
            // NullReferenceException at this length check.
            if (ProgData.Length > 1536)
            {
                throw new NotSupportedException("max. 1536 bajtów");
            }

            // For 1536 data bytes this allocates 1540 bytes, the largest payload OnDecode accepts.
            var ret = new byte[ProgData.Length + 4];
            BitConverterExtension.GetBytes(MemoryAddress, true, ret, 0);
            ProgData.CopyTo(ret, 4);
            return ret;
        }

        #endregion
    }
}
