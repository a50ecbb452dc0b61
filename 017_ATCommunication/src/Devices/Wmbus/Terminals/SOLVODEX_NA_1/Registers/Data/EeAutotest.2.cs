/*
 * Decodes four bytes from index: a reset count, a big-endian 16-bit address and a value. For
 * example, 02 01 20 7F gives count 2, address 288 and value 127. Encode always throws
 * NotSupportedException.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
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
            this.ResetsCount = encodedData[index];
            this.Adress = (ushort) ((encodedData[index + 1] << 8) | encodedData[index + 2]);
            this.Value = encodedData[index + 3];
        }

        public override string ToString()
        {
            return string.Format("count: {0}, address: {1}, value: {2}", this.ResetsCount, this.Adress, this.Value);
        }
    }
}
