/*
 * Parses Intel HEX text into HexRecord objects, rebuilds the text from them, flattens them into a
 * binary image, and reads or patches single data bytes in place. Decoding runs from the string
 * constructor: the text is split into lines, each line is checked and turned into a record, and
 * the list is kept only if the last record is the end-of-file type 0x01. Decode and Encode do not
 * throw; they store failures in Error, so callers check HasError, and after a failed decode
 * Records stays null. ToBin, TrySetByte and TryGetByte all work on Records, and the byte accessors
 * expect records ordered by Address.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace AT.Utils.IntelHex
{
    public class HexFile
    {
        /// <summary>
        /// Decodes at once; parse errors are stored in Error rather than thrown, so check HasError
        /// afterwards.
        /// </summary>
        public HexFile(string fileContent)
        {
            FileContent = fileContent;
            Decode();
        }

        /// <summary>
        /// Leaves Records null; its setter is private, so only Decode can fill it.
        /// </summary>
        public HexFile()
        {
        }

        public string FileContent;

        public List<HexRecord> Records { get; private set; }

        public bool HasError => Error != null;

        public Exception Error { get; private set; }

        public void Encode()
        {
            try
            {
                // The capacity is an estimate of 44 characters per record; the builder grows if
                // lines are longer.
                var sb = new StringBuilder(Records.Count * 44);
                foreach (var record in Records)
                {
                    // Each record appends its own line including the line break, so records come
                    // out in list order with no separator added here.
                    record.Encode(sb);
                }

                FileContent = sb.ToString();
            }
            catch (Exception e)
            {
                // Any exception, such as a record with null Data, leaves FileContent unchanged and
                // is kept in Error.
                Error = e;
            }
        }

        /// <summary>
        /// Splits on '\n' and drops a '\r' just before it, so both LF and CRLF endings work; text
        /// after the last break becomes a final line, while a trailing break adds no empty entry.
        /// </summary>
        private List<string> Split(string fileString)
        {
            var fileLines = new List<string>(100);
            var offset = 0;
            while (offset < fileString.Length)
            {
                var endOfLineIndex = fileString.IndexOf('\n', offset);
                if (endOfLineIndex == -1) break;

                var line = fileString.Substring(offset,
                    fileString[endOfLineIndex - 1] == '\r' ? (endOfLineIndex - 1) - offset : endOfLineIndex - offset);
                fileLines.Add(line);

                offset = endOfLineIndex + 1;
            }

            if (offset < fileString.Length)
                fileLines.Add(fileString.Substring(offset));

            return fileLines;
        }

        private HexRecord GetHexRecord(IList<string> fileLines, int indexOfLine)
        {
            try
            {
                var line = fileLines[indexOfLine];
                // A valid line is ':' plus whole hex pairs, so its length must be odd; an empty
                // line fails here.
                if (line.Length % 2 != 1) throw new FormatException("Record has invalid length");
                if (line[0] != ':') throw new FormatException("Record doesn't have start code ':'");

                return new HexRecord(line);
            }
            catch (FormatException e)
            {
                // Rewraps the message with a 1-based line number so the error stored by Decode
                // points at the line.
                throw new FormatException($"Line nr {indexOfLine + 1}: {e.Message}");
            }
        }

        private void Decode()
        {
            try
            {
                var fileLines = Split(FileContent);

                var records = new List<HexRecord>();

                int i;
                // Every line but the last must parse; the last is handled below so that an empty
                // final line is skipped instead of failing.
                for (i = 0; i < fileLines.Count - 1; i++)
                {
                    var record = GetHexRecord(fileLines, i);

                    records.Add(record);
                }

                //last record 
                if (!string.IsNullOrEmpty(fileLines[fileLines.Count - 1]))
                {
                    var rec = GetHexRecord(fileLines, fileLines.Count - 1);
                    records.Add(rec);
                }

                // Only the last record is checked for type 0x01; an empty file fails earlier with
                // an index error, which also ends up in Error.
                if (records[records.Count - 1].RecordType != 0x01)
                    throw new Exception("File does not have end of file record.");

                // Assigned last, so Records is never left partly filled when decoding fails.
                Records = records;
            }
            catch (Exception e)
            {
                Error = e;
            }
        }

        public byte[] ToBin()
        {
            // Gaps are filled with 0xFF and the image is not padded at the end.
            return ToBin(null, 0xFF);
        }

        public byte[] ToBin(int? totalMemorySize, byte fillByte)
        {
            // Set by the latest type 0x02 or 0x04 record and added to each data record's 16-bit
            // address.
            uint baseAddress = 0;
            using (var ms = new MemoryStream())
            {
                // Next address the stream will write. Example: 16 bytes at 0x0000 followed by a
                // record at 0x0020 inserts 16 fill bytes for 0x0010 to 0x001F.
                uint nextAddr = 0;
                foreach (var record in Records)
                {
                    switch (record.RecordType)
                    {
                        case 0x00:
                            uint addr = record.Address + baseAddress;

                            // A record starting below nextAddr gets no fill and is appended right
                            // after the previous data, so the image relies on records in ascending
                            // address order.
                            for (; nextAddr < addr; nextAddr++)
                                ms.WriteByte(fillByte);

                            ms.Write(record.Data, 0, record.Data.Length);
                            nextAddr += (uint) record.Data.Length;
                            break;
                        case 0x01:
                            if (totalMemorySize != null)
                            {
                                // Pads up to totalMemorySize; a size smaller than what is already
                                // written neither pads nor trims.
                                for (; nextAddr < totalMemorySize.Value; nextAddr++)
                                    ms.WriteByte(fillByte);
                            }

                            // The image is returned at the end-of-file record; records after it
                            // are ignored.
                            return ms.ToArray();
                        case 0x02:
                        case 0x04:
                            // Value was already scaled by HexRecord.Decode. Example: type 0x04
                            // with data 00 01 gives 0x10000, so later data at 0x0010 lands at
                            // 0x10010.
                            baseAddress = (uint) record.Value;
                            break;
                        default:
                            break;
                    }
                }

                // Reached only when no end-of-file record exists.
                return null;
            }
        }

        public bool TrySetByte(ushort address, byte value)
        {
            var record = GetRecord(address);
            if (record == null)
                return false;

            // The checksum is recomputed only when the byte changes; FileContent does not reflect
            // the change until Encode runs.
            if (record.Data[address - record.Address] != value)
            {
                record.Data[address - record.Address] = value;
                record.UpdateCrc();
            }

            return true;
        }

        public bool TryGetByte(ushort address, out byte value)
        {
            var record = GetRecord(address);
            if (record == null)
            {
                value = 0;
                return false;
            }

            value = record.Data[address - record.Address];
            return true;
        }

        /// <summary>
        /// Binary search by the 16-bit Address, without the extended base; non-data records count
        /// as zero length, so they steer the search but are never returned. Example: records at
        /// 0x0000 and 0x0010 with 16 bytes each, address 0x0014 moves right from the first and
        /// returns the second.
        /// </summary>
        private HexRecord GetRecord(ushort address)
        {
            int start = 0;
            int end = Records.Count - 1;

            while (start <= end)
            {
                var mid = (start + end) / 2;
                var record = Records[mid];
                var dataLength = record.Data == null || record.RecordType != 0x00 ? 0 : record.Data.Length;
                if (record.Address + dataLength > address && record.Address <= address)
                    return record;

                if (record.Address > address)
                    end = mid - 1;
                else
                    start = mid + 1;
            }

            return null;
        }
    }
}
