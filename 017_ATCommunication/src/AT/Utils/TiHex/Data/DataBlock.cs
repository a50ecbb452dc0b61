/*
 * A contiguous run of bytes at a 32-bit start address, the unit HexData reads, writes and stores.
 * Foreach walks the block in chunks of at most dataSize bytes, giving each chunk's address and
 * size to a callback that can stop the walk by returning false. GetDataChunk copies a range out by
 * absolute address, and Write copies bytes in at an offset from the block start, growing Data as
 * needed with a fill byte for any gap.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Utils.TiHex.Data
{
    /// <summary>
    /// Return false to stop the walk early.
    /// </summary>
    public delegate bool DataBlockHandler(uint address, int size);
    public class DataBlock
    {
        #region Properties
        /// <summary>
        /// Address in 4 bytes
        /// </summary>
        public uint Address { get; private set; }
        /// <summary>
        /// Address byte after end
        /// </summary>
        public uint LastAddress { get { return Address + (uint)Data.Length; } }

        public byte[] Data { get; internal set; }

        
        #endregion
        #region Constructors

        /// <summary>
        /// The caller's array is kept, not copied, so later changes to it show in the block.
        /// </summary>
        internal DataBlock(uint address, byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            Address = address;
            Data = data;
        }


        /// <summary>
        /// Copies the bytes, so the new block shares no array with the source; HexData's copy
        /// constructor depends on this.
        /// </summary>
        internal DataBlock(DataBlock dataBlock)
        {
            if (dataBlock == null)
                throw new ArgumentNullException("dataBlock");
            Address = dataBlock.Address;
            Data = new byte[dataBlock.Data.Length];
            Array.Copy(dataBlock.Data, 0, Data, 0, Data.Length);
        }
        #endregion

        #region Methods

        /// <summary>
        /// dataSize must be positive for the index to advance. For a 40-byte block at A with
        /// dataSize 16, the calls are (A, 16), (A + 16, 16), (A + 32, 8).
        /// </summary>
        public void Foreach(int dataSize, DataBlockHandler action)
        {
            if (action == null)
                throw new ArgumentNullException("action");
            uint address = Address;
            for (int index = 0; index < Data.Length; )
            {
                var left = Data.Length - index;
                var callSize = left >= dataSize ? dataSize : left;
                if (!action(address, callSize))
                    return;
                index += callSize;
                address += (uint)callSize;
            }

        }

        public byte[] GetDataChunk(uint address, int size)
        {
            // The address is absolute and must lie inside the block; with Address 0x100, asking
            // for 0x110 and size 4 copies Data[0x10..0x13].
            var offset = (int)(address - Address);
            var chunk = new byte[size];
            Array.Copy(Data, offset, chunk, 0, size);
            return chunk;
        }

        /// <summary>
        /// Never shrinks Data; new bytes beyond the old length are set to fillByte.
        /// </summary>
        private void EnsureCapacity(int capacity, byte fillByte)
        {
            if (Data == null)
            {
                Data = new byte[capacity];
                Data.Fill(0, Data.Length, fillByte);
            }
            else if (Data.Length < capacity)
            {
                var data = new Byte[capacity];
                Array.Copy(Data, 0, data, 0, Data.Length);
                data.Fill(Data.Length, data.Length - Data.Length, fillByte);
                Data = data;
            }
        }

        /// <summary>
        /// index is relative to the block start; writing 2 bytes at index 10 of an 8-byte block
        /// grows it to 12 and leaves bytes 8 and 9 as fillByte.
        /// </summary>
        internal void Write(byte[] source, int sourceIndex, int index, int count, byte fillByte)
        {
            EnsureCapacity(index + count, fillByte);

            Array.Copy(source, sourceIndex, Data, index, count);
        }
        #endregion
    }
}
