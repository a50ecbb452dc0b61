/*
 * Keeps a memory image as a list of Intel HEX data blocks, and gives FillByte for any address no
 * block covers. ReadData and WriteData both walk Blocks in list order and expect it sorted by
 * extended address. WriteData spreads an incoming byte range over the existing blocks: it writes
 * into blocks it overlaps or touches, inserts new blocks for gaps and appends a block for bytes
 * past the last one. Add appends without sorting, and Clone copies every block deeply.
 */
namespace Apt.Utils.HexFormats.IntelHex.Data
{
	using System;
	using System.Collections.Generic;

	using Apt.Utils.Conversion;

	/// <summary>
	/// Modeluje reprezentację linearną pamięci.
	/// </summary>
	public class HexData
	{

		#region Public properties

		/// <summary>
		/// Bloki danych.
		/// </summary>
		public List<DataBlock> Blocks { get; private set; }

        /// <summary>
        /// Znak wypełnienia.
        /// </summary>
        public byte FillByte { get; private set; }
        #endregion

        #region Construction
        public HexData(byte fillByte)
        {
            FillByte = fillByte;
            Blocks = new List<DataBlock>();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// The copy has its own block objects and data arrays, made by the DataBlock copy
        /// constructor.
        /// </summary>
        public virtual object Clone()
        {
            return new HexData(this);
        }

        #region Bajty

        public byte[] ReadData(uint address, int length)
        {
            var data = new byte[length];
            int i, j;

            var nextAddress = address;

            // Before each block, the gap from nextAddress is filled with FillByte, and then the
            // overlapping part of the block is copied. Example with FillByte 0xFF: reading 8 bytes
            // at 0x100 with one 4-byte block at 0x102 gives FF FF, the four block bytes, then FF
            // FF.
            for (var blockIndex = 0; blockIndex < Blocks.Count; blockIndex++)
            {
                var block = Blocks[blockIndex];
				
                // i is the offset into the result; j below is the offset into the block.
                i = (int)(nextAddress - address);

                if (block.ExtendedAddress > nextAddress)
                {
                    var nextCount = (int)(block.ExtendedAddress - nextAddress);
					
                    if (nextCount > data.Length - i)
                        nextCount = data.Length - i;

                    ArrayExtension.Fill(data, i, nextCount, FillByte);
                    nextAddress += (uint) nextCount;
                }
				
                // Blocks that end before nextAddress are skipped. For a block far past the range,
                // the count is clamped to the space left, which is then zero, so nothing is
                // copied.
                if (block.ExtendedAddress + (uint) block.Data.Length >= nextAddress)
                {
                    i = (int) (nextAddress - address);
                    j = (int) (nextAddress - block.ExtendedAddress);
                    
                    var currentCount = block.Data.Length - j;
                    if (currentCount > data.Length - i)
                        currentCount = data.Length - i;

                    if (currentCount > 0)
                    {
                        Array.Copy(block.Data, j, data, i, currentCount);
                        nextAddress += (uint) currentCount;
                    }
                }
            }

            // Whatever is still uncovered after the last block is filled.
            i = (int) (nextAddress - address);
            j = data.Length - i;

            if (j > 0)
                ArrayExtension.Fill(data, i, j, FillByte);

            return data;
        }

        public void WriteData(uint address, byte[] data)
        { 
            if (data == null)
                throw new ArgumentNullException("data");

            if (Blocks.Count == 0)
            {
                // The first write becomes one block whose base is the 64K segment of address and whose
                // local address is the low 16 bits, so 0x12345 gives base 0x10000 and 0x2345. The block keeps the caller's array.
                Add(address & 0xFFFF0000u, (ushort)address, data);
                return;
            }

            var nextAddress = address;
            var nextIndex = 0;
            // End of the written range, used to find a block that the write ends inside.
            var lastAddress = address + data.Length;

            for (var blockIndex = 0; blockIndex < Blocks.Count; blockIndex++)
            {
                var block = Blocks[blockIndex];
                var baseAddress = block.BaseAddress;

                // There is a gap before this block. The new block fills only the gap and takes
                // the 64K segment of the gap start as its base, with its local address as the offset from it:
                // gap start 0x10020 gives base 0x10000 and 0x0020. Insert moves this block to the next index,
                // which is visited next.
                if (block.ExtendedAddress > nextAddress)
                {
                    var blockSize = (int) (block.ExtendedAddress - nextAddress);
                    var remainSize = data.Length - nextIndex;
                    
                    if (remainSize > blockSize)
                        remainSize = blockSize;

                    var nextData = new byte[remainSize];
                    Array.Copy(data, nextIndex, nextData, 0, remainSize);
                    var nextBlock = CreateDataBlock(nextAddress & 0xFFFF0000u, (ushort)nextAddress, nextData);
                    Blocks.Insert(blockIndex, nextBlock);

                    nextAddress += (uint) remainSize;
                }
                else if ((block.ExtendedAddress <= nextAddress && nextAddress <= block.LastExtendedAddress)
                 || (block.ExtendedAddress <= lastAddress && lastAddress <= block.LastExtendedAddress))
                {
                    // The write starts inside this block or exactly at its end. At the end,
                    // blockIndex2 equals the block length and Write appends, so a write right
                    // after a block extends that block rather than making a new one.
                    var blockIndex2 = (int) (nextAddress - block.ExtendedAddress);
                    var remainSize = data.Length - nextIndex;
                    
                    if (remainSize > 0)
                    {
                        var blockSize2 = block.Data.Length - blockIndex2;
                        
                        // Only a write that runs past this block's end is clamped, and only when a
                        // following block exists. Example: with a 4-byte block at 0x100 and the
                        // next block at 0x108, writing 10 bytes at 0x102 puts 6 bytes here (0x102
                        // to 0x107) and the rest into the next block on the next pass.
                        if (remainSize > blockSize2 && blockIndex + 1 < Blocks.Count)
                        {
                            // if block size too big calculate size and check if not bigger then next block start
                            var nextBlock = Blocks[blockIndex + 1];
                            if (nextBlock.ExtendedAddress < nextAddress + remainSize)
                            {
                                remainSize = (int) (nextBlock.ExtendedAddress - nextAddress);
                            }
                        }

                        if (remainSize > 0)
                        {
                            block.Write(data, nextIndex, blockIndex2, remainSize, FillByte);
                            nextAddress += (uint) remainSize;
                        }
                    }
                }

                // nextIndex is recomputed from addresses, so each branch only has to advance
                // nextAddress; the method returns once every byte is placed.
                nextIndex = (int)(nextAddress - address);
                
                if (data.Length - nextIndex == 0)
                    return;
            }

            // Bytes past the last block go to a new block, whose base and local address are split
            // from nextAddress as in the gap case.
            if (nextIndex < data.Length)
            {
                var tailData = new byte[data.Length - nextIndex];
                Array.Copy(data, nextIndex, tailData, 0, tailData.Length);
                Blocks.Add(CreateDataBlock(nextAddress & 0xFFFF0000u, (ushort)nextAddress, tailData));
            }
        }
		#endregion

		/// <summary>
		/// Copies FillByte and builds a new block list with one DataBlock copy for each source
		/// block.
		/// </summary>
		[Obsolete("Ten konstruktor powinien być prywatny.")]
		protected HexData(HexData hexData)
		{
			if (hexData == null)
			{
				throw new ArgumentNullException("hexData");
			}

            FillByte = hexData.FillByte;
            Blocks = new List<DataBlock>(hexData.Blocks.Count);

			for (var i = 0; i < hexData.Blocks.Count; i++)
			{
				Blocks.Add(new DataBlock(hexData.Blocks[i]));
			}
		}
		#endregion

		#region Class methods


		#region Private methods

		/// <summary>
		/// Appends with no order or overlap check. Within this class, WriteData calls it only when
		/// the list is empty.
		/// </summary>
		internal void Add(uint baseAddress, ushort address, byte[] data)
		{
			Blocks.Add(new DataBlock(baseAddress, address, data));
		}

		private DataBlock CreateDataBlock(uint baseAddress, ushort address, byte[] data)
        {
	        return new DataBlock(baseAddress, address, data);
        }
        #endregion
		#endregion
	}
}
