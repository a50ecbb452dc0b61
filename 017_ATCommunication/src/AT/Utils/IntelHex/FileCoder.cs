/*
 * Turns Intel HEX text into a HexData list of DataBlock records, and turns those records back into
 * hex text or a flat binary image. The constructor stores the text and fill byte and decodes at
 * once; failures are caught and kept in Error instead of being thrown, so callers check HasError
 * after constructing or calling Encode. Decoding reads lines in order and passes the address from
 * the latest extended address record into each later DataBlock as its base address. ContentToBin
 * and ContentToHexString both walk Content.Blocks in list order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Apt.Utils.HexFormats.IntelHex.Data;

namespace AT.Utils.IntelHex
{
    public class FileCoder
    {
        #region Properties
        /// <summary>
        /// True exactly when the last Decode or Encode stored an exception.
        /// </summary>
        public bool HasError { get { return Error != null; } }
        public Exception Error { get; private set; }

        public HexData Content { get; private set; }
        public string EncodedContent { get; private set; }

        public byte FillByte { get; private set; }
        #endregion
        #region Constructors
        /// <summary>
        /// Decoding runs here, so a bad input gives an object with Error set, not a thrown
        /// exception; Content may then hold the blocks decoded before the failing line.
        /// </summary>
        public FileCoder(string encodedContent, byte fillByte = 0xFF)
        {
            FillByte = fillByte;
            EncodedContent = encodedContent;
            Decode();
        }
        #endregion

        #region Methods

        private void Decode()
        {
            try
            {
                // Clears any earlier error so HasError reflects only this decode.
                Error = null;
                uint extandedAddress = 0;
                // Any common line ending is accepted. An empty last element after a trailing
                // newline is skipped.
                var lines = EncodedContent.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
                Content = new HexData(FillByte);
                for (int i = 0; i < lines.Length; i++)
                {
                    DataBlock block;
                    try
                    {
                        var line = lines[i];
                        // Only an empty final line is skipped; an empty line anywhere else has
                        // even length 0 and fails the check below.
                        if (line.Length == 0 && i == lines.Length - 1)
                            break;
                        // A record is ':' followed by whole bytes as hex digit pairs, so its
                        // length must be odd; for example ":00000001FF" has 11 characters.
                        if (line.Length % 2 != 1)
                            throw new FormatException("Record has invalid length");
                        if (line[0] != ':')
                            throw new FormatException("Record doesn't have start code ':'");


                        // The base address from the most recent extended address record is given
                        // to every record, including data records.
                        block = new DataBlock(extandedAddress, line);
                        if (block.RecordType == RecordTypes.ExtendedSegmentAddress20b ||
                            block.RecordType == RecordTypes.ExtendedSegmentAddress32b)
                        {
                            // Value already holds the scaled address: a 20-bit record with 0x1200
                            // gives 0x1200 * 16 = 0x12000, a 32-bit record with 0x0001 gives
                            // 0x10000.
                            extandedAddress = (uint)block.Value;
                        }
                    }
                    catch (FormatException e)
                    {
                        // Adds the 1-based line number to the message; exceptions of other types
                        // skip this and reach the outer catch unchanged.
                        throw new FormatException(string.Format("Line nr {0}: {1}", i + 1, e.Message));
                    }
                    Content.Blocks.Add(block);
                }
                // The final block must be an end-of-file record; input with no records makes Count
                // - 1 equal -1, and that exception is stored as Error too.
                if (Content.Blocks[Content.Blocks.Count - 1].RecordType != RecordTypes.EndOfFile)
                    throw new Exception("File does not have end of file record.");
            }
            catch (Exception e)
            {
                Error = e;
            }
        }

        /// <summary>
        /// Writes data records one after another into a stream, padding gaps with fillByte, and
        /// stops at the first end-of-file record.
        /// </summary>
        public byte[] ContentToBin(bool fillFromStart = true, byte fillByte = 0xFF)
        {
            uint extandedAddress = 0;
            using (var binStream = new MemoryStream())
            {
                uint address = 0;
                for (int i = 0; i < Content.Blocks.Count; i++)
                {
                    var block = Content.Blocks[i];
                    switch (block.RecordType)
                    {
                        case RecordTypes.Address16b:
                            var absoluteAddress = block.ExtendedAddress + extandedAddress;
                            // The first data record is padded from address 0 when fillFromStart is
                            // set. Address gaps between later records are filled.
                            if (binStream.Length == 0 && !fillFromStart)
                                address = absoluteAddress;
                            // Pads from the end of the previous record; for example a record
                            // ending at 0x10 followed by one at 0x20 writes 16 fill bytes. A
                            // record at a lower address than the current position gets no padding
                            // and is appended as it is.
                            for (; address < absoluteAddress; address++)
                                binStream.WriteByte(fillByte);
                            binStream.Write(block.Data, 0, block.Data.Length);
                            address += (uint)block.Data.Length;
                            break;
                        case RecordTypes.EndOfFile:
                            // Blocks after the first end-of-file record are ignored.
                            return binStream.ToArray();
                        case RecordTypes.ExtendedSegmentAddress20b:
                        case RecordTypes.ExtendedSegmentAddress32b:
                            extandedAddress = (uint)block.Value;
                            break;

                    }
                }
            }
            // Reached only when no end-of-file block exists.
            return null;
        }

        /// <summary>
        /// Rebuilds EncodedContent from Content; a failure is stored in Error and EncodedContent
        /// keeps its old text.
        /// </summary>
        public void Encode()
        {
            try
            {
                Error = null;
                EncodedContent = ContentToHexString();
            }
            catch (Exception e)
            {
                Error = e;
            }
        }

        public string ContentToHexString()
        {
            var capacity = 0;
            var lines = new List<string>();
            foreach (var block in Content.Blocks)
            {
                capacity += 1 + 2 + 4 + 2 + 2 + 1 + (block.Data == null ? 0 : block.Data.Length) + 2 + 1;
                var line = block.ToHexString();
                lines.Add(line);
                capacity += line.Length;

            }

            // The capacity above only sizes the builder; the text comes from this pass, one record
            // per line ending with Environment.NewLine, in block order.
            var sb = new System.Text.StringBuilder(capacity);
            foreach (var block in Content.Blocks)
            {
                block.ToHexString(sb);
            }
            return sb.ToString();
        }

        #endregion
    }
}
