using System;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Test results.
    /// </summary>
    public class EeAutotest
    {
        /// <summary>
        /// Address of the problem.
        /// </summary>
        public UInt16 Adress;

        /// <summary>
        /// The resets count.
        /// </summary>
        public byte ResetsCount;

        /// <summary>
        /// Register value.
        /// </summary>
        public byte Value;

        /// <summary>
        /// Encodes this instance.
        /// </summary>
        public byte[] Encode()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Decodes the specified encoded data.
        /// </summary>
        public void Decode(byte[] encodedData, int index)
        {
            // This reads four bytes from index: count, address high byte, address low byte, value.
            // For example, 0x12 then 0x34 gives address 0x1234 = 4660.
            ResetsCount = encodedData[index];
            Adress = (ushort)((encodedData[index + 1] << 8) | encodedData[index + 2]);
            Value = encodedData[index + 3];
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format("count: {0}, address: {1}, value: {2}", ResetsCount, Adress, Value);
        }
    }
}
