/*
 * Decodes a 4-byte record found at a given offset: a resets count, a big-endian 16-bit address and
 * a value byte. Encoding is not supported and throws.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
    public class EeAutotest
    {
        public ushort Adress;
		public byte ResetsCount;
        public byte Value;

        public byte[] Encode()
        {
            throw new NotSupportedException();
        }

        public void Decode(byte[] encodedData, int index)
        {
			ResetsCount = encodedData[index];
			// Example: bytes 0x12 and 0x34 give address 0x1234, which is 4660.
			Adress = (ushort)((encodedData[index + 1] << 8) | encodedData[index + 2]);
			Value = encodedData[index + 3];
        }

        public override string ToString()
        {
			return string.Format("count: {0}, address: {1}, value: {2}", ResetsCount, Adress, Value);
        }
    }
}
