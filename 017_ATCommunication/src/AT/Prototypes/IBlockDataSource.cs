/*
 * Data source read and written in blocks: BlockSize and MaxBlocks describe the layout, and block
 * calls take a start address, a block count and a flag controlling events.
 */
using System;

namespace AT.Prototypes
{
    public interface IBlockDataSource : IDataSource, IDisposable
    {
        int MaxBlocks { get; set; }

        int BlockSize { get; set; }

        byte[] ReadAllBlocks();

        byte[] ReadBlocks(int addr, int blocks, bool emitEvents);

        void WriteBlocks(byte[] dataToWrite, int addressStart, int blocks, bool emitEvents);
    }
}
