/*
 * Holds a memory image for the TiHex coder as a list of blocks, each with a full 32-bit address,
 * and gives FillByte for addresses no block covers. GetBytes and WriteBytes walk Blocks in list
 * order and expect it sorted by address. GetBytes copies block bytes and fills the gaps.
 * WriteBytes writes into blocks the range overlaps or touches, inserts blocks for gaps and appends
 * one for any tail. Add only appends, which is how the file decoder loads blocks in file order.
 */
namespace Apt.Utils.HexFormats.TiHex.Data
{
	using System;
	using System.Collections.Generic;

	using Apt.Utils.Conversion;

	public class HexData
	{
		#region Public properties
		/// <summary>
		/// Znak wypełnienia.
		/// </summary>
		public byte FillByte { get; private set; }

	    /// <summary>
	    /// Bloki danych.
	    /// </summary>
	    public List<DataBlock> Blocks { get; private set; }
	    #endregion

        #region Construction
        public HexData(byte fillByte)
        {
            FillByte = fillByte;
            Blocks = new List<DataBlock>();
        }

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

        #region Public methods

        /// <summary>
        /// Deep copy through the protected copy constructor: every block and its data array are
        /// duplicated.
        /// </summary>
        public virtual object Clone()
        {
            return new HexData(this);
        }

        [Obsolete("Metoda powinna być prywatna, a wpisywanie danych powinno być możliwe tylko metodą WriteBytes, która gwarantuje poprawną kolejność bloków.")]
        public void Add(uint address, byte[] data)
        {
            // No order or overlap check is made; GetBytes and WriteBytes meet the block at
            // whatever position it has in the list.
            Blocks.Add(CreateDataBlock(address, data));
        }

        public byte[] GetBytes(uint address, int size)
        {
            var data = new byte[size];
            int i, j;

            var nextAddress = address;

            // Example with FillByte 0: reading 6 bytes at 0x10 from a 4-byte block at 0x0E and a
            // 2-byte block at 0x14. The first block gives its last 2 bytes for 0x10 and 0x11, then
            // 0x12 and 0x13 are filled with 0, and the second block gives 0x14 and 0x15.
            for (var blockIndex = 0; blockIndex < Blocks.Count; blockIndex++)
            {
                var block = Blocks[blockIndex];
                
                // i is the offset into the result; j below is the offset into the block.
                i = (int)(nextAddress - address);

                if (block.Address > nextAddress)
                {
                    var nextCount = (int)(block.Address - nextAddress);
                    
                    if (nextCount > data.Length - i)
                        nextCount = data.Length - i;

                    ArrayExtension.Fill(data, i, nextCount, FillByte);
                    nextAddress += (uint) nextCount;
                }

                if (block.Address + (uint) block.Data.Length >= nextAddress)
                {
                    i = (int) (nextAddress - address);
                    j = (int) (nextAddress - block.Address);
                    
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

	    public void WriteBytes(uint address, byte[] data)
        { 
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            if (Blocks.Count == 0)
            {
                // The first write stores the caller's array itself as the only block.
                Add(address, data);
                return;
            }

            var nextAddress = address;
            var nextIndex = 0;
            var lastAddress = address + data.Length;

            for (var blockIndex = 0; blockIndex < Blocks.Count; blockIndex++)
            {
                var block = Blocks[blockIndex];
                
	            // There is a gap before this block. The new block takes at most the length of the
	            // gap, and Insert moves the current block to the next index, where the loop meets
	            // it next.
	            if (block.Address > nextAddress)
	            {
		            var blockSize = (int)(block.Address - nextAddress);
		            var remainSize = data.Length - nextIndex;
		            if (remainSize > blockSize)
		            {
			            remainSize = blockSize;
		            }

		            var nextData = new byte[remainSize];
		            Array.Copy(data, nextIndex, nextData, 0, remainSize);
		            var nextBlock = CreateDataBlock(nextAddress, nextData);
		            Blocks.Insert(blockIndex, nextBlock);

		            nextAddress += (uint) remainSize;
	            }
	            else if ((block.Address <= nextAddress && nextAddress <= block.LastAddress) || (block.Address <= lastAddress && lastAddress <= block.LastAddress))
	            {
		            // The write starts inside the block or exactly at its end. At the end, the
		            // index equals the block length and Write appends, so adjacent writes grow one
		            // block.
		            var blockIndex2 = (int) (nextAddress - block.Address);
		            var remainSize = data.Length - nextIndex;
		            if (remainSize > 0)
		            {
			            var blockSize2 = block.Data.Length - blockIndex2;
			            // Example: with a 4-byte block at 0x200 and the next block at 0x206,
			            // writing 5 bytes at 0x203 puts 3 bytes here (0x203 to 0x205) and 2 into
			            // the next block on the next pass.
			            if (remainSize > blockSize2 && blockIndex + 1 < Blocks.Count)
			            {
				            // if block size too big calculate size and check if not bigger then next block start
				            var nextBlock = Blocks[blockIndex + 1];
				            if (nextBlock.Address < nextAddress + remainSize)
				            {
					            remainSize = (int) (nextBlock.Address - nextAddress);
				            }
			            }

			            if (remainSize > 0)
			            {
				            block.Write(data, nextIndex, blockIndex2, remainSize, FillByte);
				            nextAddress += (uint) remainSize;
			            }
		            }
	            }

	            // Progress is measured by address, so nextIndex follows whichever branch advanced
	            // nextAddress; the method ends once every byte is placed.
	            nextIndex = (int) (nextAddress - address);

	            if (data.Length - nextIndex == 0)
	            return;
            }

            // Bytes left after the last block are appended as a new block.
            var tailSize = data.Length - nextIndex;
            if (tailSize > 0)
            {
                var tailData = new byte[tailSize];
                Array.Copy(data, nextIndex, tailData, 0, tailSize);
                Blocks.Add(CreateDataBlock(nextAddress, tailData));
            }
        }
		#endregion

		#region Private methods

		private DataBlock CreateDataBlock(uint address, byte[] data)
        {
	        return new DataBlock(address, data);
        }
        #endregion
    }
}
