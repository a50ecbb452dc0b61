/*
 * Parses a text format in which an '@' line sets a hex address, following lines hold data bytes,
 * and a 'q' line ends the content, and writes Content back in the same format. Data lines are
 * collected until the next '@' or 'q', then merged into one block at the last address read. The
 * constructor decodes at once and keeps any failure in Error instead of throwing. Blocks are
 * appended in file order, so HexData's read and write methods give correct results only if the '@'
 * addresses rise through the file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Apt.Utils.Conversion;
using Apt.Utils.HexFormats.TiHex.Data;

namespace AT.Utils.TiHex
{
    public class FileCoder
    {
        #region Properties
        public bool HasError { get { return Error!=null; } }
        public Exception Error { get; private set; }

        public HexData Content { get; private set; }
        public string EncodedContent { get; private set; }

        public byte FillByte { get; private set; }
        #endregion
        #region Constructors
        public FileCoder(string encodedContent,byte fillByte=0xFF)
        {
            FillByte = fillByte;
            EncodedContent = encodedContent;
            // Decoding runs here; check HasError after construction.
            Decode();
        }
        #endregion
        #region Methods

        private void Decode()
        {
            try
            {
                // CRLF, LF and CR are all recognized as line separators.
                var lines = EncodedContent.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);

                // Set before parsing, so blocks added before a failure stay in Content.
                Content = new HexData(FillByte);
                var recordLines = new List<byte[]>();
                // Data lines before any '@' line are stored at address 0.
                uint address = 0;
                for (int i = 0; i < lines.Length; i++)
                {
                    var line = lines[i];
                    // Any empty line before the 'q' line fails the decode; lines after 'q' are
                    // never read.
                    if(line.Length==0)
                        throw new Exception("Invalid format");
                    switch (line[0])
                    {
                        // Stores the data collected so far and stops; this is the only way out
                        // that leaves Error unset.
                        case 'q':
                        case 'Q':
                            if (recordLines.Count > 0)
                            {
                                Content.Add(address, recordLines.Merge());
                                recordLines.Clear();
                            }
                            return;
                        // Stores data for the previous address before switching, e.g. "@1000"
                        // makes later lines start at 0x1000; two '@' lines in a row just replace
                        // the address.
                        case '@':
                            if (recordLines.Count > 0)
                            {
                                Content.Add(address, recordLines.Merge());
                                recordLines.Clear();
                            }
                            var datePart = line.Substring(1, line.Length - 1);
                            address = uint.Parse(datePart, NumberStyles.HexNumber);
                            break;
                        default:
                            // Each data line is kept as a byte array until the next '@' or 'q'
                            // line merges them.
                            var bytes = lines[i].GetBytes();
                            recordLines.Add(bytes);
                            break;
                    }
                }
                // Running out of lines without a 'q' line is a format error.
                throw new Exception("Invalid format");
            }
            catch (Exception e)
            {
                Error = e;
            }
        }

        /// <summary>
        /// Rebuilds EncodedContent from Content and stores any failure in Error; with no blocks the
        /// output is only the "q" line.
        /// </summary>
        public void Encode()
        {
            try
            {
               
                EncodedContent = string.Empty;
                var newLine = Environment.NewLine;
                if (Content.Blocks == null || Content.Blocks.Count == 0)
                    EncodedContent = "q" + newLine;

                var sbCapacity = 0;
                if (Content.Blocks != null)
                {
                    foreach (var block in Content.Blocks)
                    {
                        // Sizes the builder only: '@', 4 address digits and a newline per block, 3
                        // characters per byte, and a newline per 16-byte row; addresses above
                        // 0xFFFF print more digits and the builder grows.
                        sbCapacity += 1 + 4 + newLine.Length;           //@ADDRESS    
                        sbCapacity += block.Data.Length * 3;
                        sbCapacity += ((int)Math.Ceiling(block.Data.Length / 16m)) * newLine.Length;  //add new 16 elements in one line
                    }
                    sbCapacity += 1 + newLine.Length;//q
                    var sb = new System.Text.StringBuilder(sbCapacity);
                    foreach (var block in Content.Blocks)
                    {
                        // Lowercase hex with at least 4 digits, so 0x10000 prints as "@10000".
                        sb.Append(string.Format("@{0:x4}", block.Address));
                        sb.Append(newLine);
                        // Rows of up to 16 bytes; a 40-byte block gives rows of 16, 16 and 8, each
                        // followed by a space before the newline.
                        for (int i = 0; i < block.Data.Length; i += 16)
                        {
                            var left = block.Data.Length - i;
                            var takeCount = left >= 16 ? 16 : left;
                            var line = block.Data.ToString(i, takeCount, ArrayExtension.ElementFormat.Hex, " ", 2, 0);
                            sb.Append(line);
                            sb.Append(" ");
                            sb.Append(newLine);
                        }
                    }
                    // The closing 'q' line, which Decode needs to finish without error.
                    sb.Append("q");
                    sb.Append(newLine);
                    EncodedContent = sb.ToString();
                }
            }
            catch (Exception e)
            {
                Error = e;
            }
        }
        #endregion
    }
}
