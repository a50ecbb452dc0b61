/*
 * Holds a memory image as a list of DataBlock ranges, with FillByte standing in for any byte no
 * block covers. GetBytes and WriteBytes walk Blocks once in list order and only move forward, so
 * they depend on blocks being sorted by ascending address without overlap; WriteBytes keeps that
 * order by inserting gap blocks in place, while Add appends without checking. Clone makes a deep
 * copy through the protected copy constructor. The extension class stores text as fixed-length,
 * zero-padded UTF-8 fields on top of GetBytes and WriteBytes.
 */
using System;
using System.Collections.Generic;
using Apt.Utils.Conversion;

namespace AT.Utils.TiHex.Data
{
    public class HexData
    {
        #region Properties
        public byte FillByte { get; private set; }

        public List<DataBlock> Blocks { get; private set; }
        #endregion
        #region Constructors
        public HexData(byte fillByte)
        {
            FillByte = fillByte;
            Blocks = new List<DataBlock>();            
        }
        /// <summary>
        /// Copies every block with DataBlock's copying constructor, so the clone and the source
        /// never share byte arrays.
        /// </summary>
        protected HexData(HexData hexData)
        {
            if (hexData == null)
                throw new ArgumentNullException("hexData");

            FillByte = hexData.FillByte;
            Blocks = new List<DataBlock>(hexData.Blocks.Count);
            for (int i = 0; i < hexData.Blocks.Count; i++)
            {
                Blocks.Add(new DataBlock(hexData.Blocks[i]));
            }
        }
        #endregion
        #region Methods

        public virtual object Clone()
        {
            return new HexData(this);
        }

        /// <summary>
        /// Appends at the end without checking order or overlap; callers must add in ascending
        /// address order for GetBytes and WriteBytes to work.
        /// </summary>
        public void Add(uint address, byte[] data)
        {
            var block = CreateDataBlock(address, data);
            Blocks.Add(block);
        }

        private DataBlock CreateDataBlock(uint address, byte[] data)
        {
            return new DataBlock(address, data);
        }

        /// <summary>
        /// Fills a buffer of size bytes from address onward. With blocks [0x10, 4 bytes] and [0x20,
        /// 4 bytes], GetBytes(0x12, 16) copies bytes 2 and 3 of the first block, fills 12 bytes for
        /// 0x14 to 0x1F, then copies the first 2 bytes of the second block.
        /// </summary>
        public byte[] GetBytes(uint address, int size)
        {
            var buffer = new byte[size];
            if (Blocks == null)
            {
                buffer.Fill(0, buffer.Length, FillByte);
                return buffer;
            }

            var lastReadedAddress = address;
            for (int i = 0; i < Blocks.Count; i++)
            {
                var block = Blocks[i];

                // lastReadedAddress is the next address to fill; index is where it falls in the
                // buffer.
                int index = (int)(lastReadedAddress - address);
                if (block.Address > lastReadedAddress)
                {
                    // The gap up to this block's start is capped to the space left, so a block
                    // past the end of the range adds nothing.
                    var chunkSize = (int)(block.Address - lastReadedAddress);
                    if (chunkSize > (buffer.Length - index))
                        chunkSize = buffer.Length - index;
                    buffer.Fill(index, chunkSize, FillByte);
                    lastReadedAddress += (uint)chunkSize;
                }

                // A block that ends before the current address is skipped; one ending exactly
                // there gives a chunk size of zero and copies nothing.
                if(block.Address + block.Data.Length >= lastReadedAddress)
                {
                    index = (int)(lastReadedAddress - address);
                    int blockIndex = (int)(lastReadedAddress - block.Address);
                    int chunkSize = block.Data.Length - blockIndex;
                    if (chunkSize > (buffer.Length - index))
                        chunkSize = buffer.Length - index;
                    if(chunkSize > 0)
                    {
                        Array.Copy(block.Data, blockIndex, buffer, index, chunkSize);
                        lastReadedAddress += (uint)chunkSize; 
                    }
                }
            }

            // Anything after the last block touched, up to the end of the buffer, is filled as
            // well.
            int lastIndex = (int)(lastReadedAddress - address);            
            int lastChunkSize = buffer.Length - lastIndex;
            if(lastChunkSize>0)
                buffer.Fill(lastIndex, lastChunkSize, FillByte);

            return buffer;
        }

        /// <summary>
        /// Writes data at address. Gaps before existing blocks become new blocks, and overlapping
        /// or adjacent blocks are written in place or extended. Bytes that land beyond the last
        /// block are appended as a new block.
        /// </summary>
        public void WriteBytes(uint address, byte[] data)
        {
            // With no blocks yet, the whole array becomes the first block and is kept without
            // copying.
            if(data == null)
                throw new ArgumentNullException("data");

            //first data
            if (Blocks.Count == 0)
            {
                Add(address, data);
                return;
            }            

            // lastWritedAddres is the next address to write; lastWritedAddress is one past the end
            // of the new data.
            var lastWritedAddres = address;
            var index = 0;
            var lastWritedAddress = lastWritedAddres + (uint)data.Length;

            for (int i = 0; i < Blocks.Count; i++)
            {
                var block = Blocks[i];
                // The block starts after the write position, so the gap before it (or the rest of
                // data, if shorter) becomes a new block inserted before it; the loop's next step
                // then reaches the same block again.
                if (block.Address > lastWritedAddres)//there is something behind and we must write behind it
                {
                    int chunkSize = (int)(block.Address - lastWritedAddres);
                    int dataLeftCount = data.Length - index;
                    if (dataLeftCount > chunkSize)
                        dataLeftCount = chunkSize;

                    var blockData = new byte[dataLeftCount];
                    Array.Copy(data, index, blockData, 0, dataLeftCount);
                    var newBlock = CreateDataBlock(lastWritedAddres, blockData);
                    Blocks.Insert(i, newBlock);
                    lastWritedAddres += (uint)dataLeftCount;

                }
                else if (block.Address <= lastWritedAddres && lastWritedAddres <= block.LastAddress ||
                        block.Address <= lastWritedAddress && lastWritedAddress <= block.LastAddress)
                {
                    // chunkStart can equal the block length when writing starts right after the
                    // block, so the block is extended at its end.
                    int chunkStart = (int)(lastWritedAddres - block.Address);
                    int chunkSize = data.Length - index;
                    if(chunkSize > 0)                    
                    {
                        var sizeInBlockLeft = block.Data.Length - chunkStart;
                        // Caps the chunk at the next block's start so blocks never overlap.
                        // Writing 24 bytes at 0x10 into [0x10, 4] followed by [0x20, 4] extends
                        // the first block to 16 bytes, and the next step writes the last 4 bytes
                        // into the second.
                        if (chunkSize > sizeInBlockLeft && i + 1 < Blocks.Count)//check if overflow in next block
                        {
                            var nextBlock = Blocks[i + 1];
                            if (nextBlock.Address < lastWritedAddres + chunkSize)//there is new block coming to close for memory block
                                chunkSize = (int)(nextBlock.Address - lastWritedAddres);
                        }

                        if (chunkSize > 0)
                        {
                            block.Write(data, index, chunkStart, chunkSize, FillByte);
                            lastWritedAddres += (uint)chunkSize;
                        }
                    }
                }
                // Recomputed from the write position, so a step that wrote nothing leaves it
                // unchanged; once every byte is placed the method ends.
                index = (int)(lastWritedAddres - address);
                if (data.Length - index == 0)
                    return;
            }

            // Data past every block becomes a new block at the end, which keeps the list sorted;
            // new blocks are not merged with touching neighbours.
            var remainingCount = data.Length - index;
            if (remainingCount > 0)
            {
                var tailData = new byte[remainingCount];
                Array.Copy(data, index, tailData, 0, remainingCount);
                Add(lastWritedAddres, tailData);
            }
        }
        #endregion
    }

    public static class HexDataExtensions
    {
        /// <summary>
        /// Reads dataLength bytes and decodes them up to the first zero byte, or the whole field if
        /// none; uncovered bytes come back as FillByte, which ends the text only when FillByte is
        /// zero.
        /// </summary>
        public static string GetUTF8String(this HexData hexData, uint address, int dataLength)
        {
            if(hexData == null)
                throw new ArgumentNullException("hexData");

            var readedData = hexData.GetBytes(address, dataLength);

            var textLength = 0;
            while (textLength < dataLength)
            {
                if (readedData[textLength] == 0)
                    break;
                textLength++;
            }
            if(textLength == 0)
                return string.Empty;

            return System.Text.Encoding.UTF8.GetString(readedData, 0, textLength);
        }


        /// <summary>
        /// Writes value as UTF-8 in a field of dataLength bytes; a shorter value is zero-padded to
        /// the full length, so "ab" in 4 bytes is 61 62 00 00 and GetUTF8String stops after it. A
        /// value that fills the field exactly is stored with no zero after it.
        /// </summary>
        public static void SetUTF8String(this HexData hexData, string value, uint address, int dataLength)
        {
            if(hexData == null)
                throw new ArgumentNullException("hexData");
            
            if(value == null)
                throw new ArgumentNullException("value");

            // Checks the UTF-8 byte count, so multi-byte characters cannot exceed dataLength.
            if(System.Text.Encoding.UTF8.GetByteCount(value) > dataLength)
                throw new ArgumentOutOfRangeException("value", string.Format("value can't be longer than {0}", dataLength));

            // UTF-8 bytes, which can be more than one per character.
            var asciiData = System.Text.Encoding.UTF8.GetBytes(value);
            if(asciiData.Length < dataLength)
            {
                var data = new byte[dataLength];
                Array.Copy(asciiData, 0, data, 0, asciiData.Length);
                asciiData = data;
            }

            // Goes through WriteBytes, so the field may extend or split blocks like any other
            // write.
            hexData.WriteBytes(address, asciiData);
        }
    }
}
