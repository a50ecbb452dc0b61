/*
 * Joins the payloads of an array of data blocks into one byte array. A caller-supplied selector
 * picks the bytes of each block, and the pieces are concatenated in array order. A block flagged
 * with an error stops the merge: its stored exception is rethrown, or null is returned, depending
 * on throwIfHasError.
 */
using System;

namespace AT.Communication.Protocols.Wmbus.DataLinkLayer
{
    class DataBlocksHelper
    {
        public static byte[] MergeBlocksData(DataBlock[] dataBlocks, Func<DataBlock, byte[]> asdf, bool throwIfHasError)
        {
            var length = 0;
            // The first pass collects every piece and sums the lengths, so the result is allocated
            // once; e.g. pieces of 15 and 10 bytes give a 25-byte array, with the second piece
            // copied at offset 15.
            var resultParts = new byte[dataBlocks.Length][];
            for (var i = 0; i < dataBlocks.Length; i++)
            {
                var block = dataBlocks[i];
                // The error check runs before the selector, so an erroneous block is never passed
                // to it, and pieces already collected are discarded.
                if (block.HasError)
                {
                    if (throwIfHasError)
                        throw block.Exception;
                    return null;
                }
                resultParts[i] = asdf(block);
                length += resultParts[i].Length;
            }
            var resultData = new byte[length];
            var j = 0;
            foreach (var part in resultParts)
            {
                part.CopyTo(resultData, j);
                j = j + part.Length;
            }

            return resultData;

        }
    }
}
