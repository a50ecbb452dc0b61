/*
 * Represents one Intel HEX record line: a ':' followed by byte count, 16-bit big-endian address,
 * type, data and checksum. Decode turns the hex pairs into bytes, compares the stored checksum
 * with one computed over the other bytes, checks the byte count allowed for the type and derives
 * Value for address and start records. Encode writes the stored Crc without recomputing it, so
 * callers that change Data or Address call UpdateCrc first.
 */
using System;
using System.Text;
using Apt.Utils.Conversion;

namespace AT.Utils.IntelHex
{
    public class HexRecord
    {
        public HexRecord(string recordLine)
        {
            Decode(recordLine);
        }

        /// <summary>
        /// Encode throws here if data is null; Crc stays 0 until UpdateCrc is called.
        /// </summary>
        public HexRecord(byte recordType, ushort address, byte[] data)
        {
            RecordType = recordType;
            Address = address;
            Data = data;
            Encode();
        }

        public ushort Address { get; set; }

        public byte RecordType { get; set; }

        public byte Crc { get; set; }

        public bool IsCrcValid { get; set; }

        public byte[] Data { get; set; }

        /// <summary>
        /// Set only by Decode: a uint base address for types 0x02 and 0x04, a two-word ushort array
        /// for 0x03, a uint for 0x05, otherwise null.
        /// </summary>
        public object Value;

        public void Encode(StringBuilder sb)
        {
            if (Data == null)
                throw new NullReferenceException("Data can`t be  null");

            byte byteCount = (byte) (Data == null ? 0 : Data.Length);

            sb.Append(':');
            // Fields are written in record order: count, address, type, data, checksum, each as
            // hex digits.
            sb.Append(new byte[1] {byteCount}.ToHexString());
            // Uses big-endian bytes (littleEndian false), the same order Decode reads, written
            // without a separator like the data.
            sb.Append(BitConverterExtension.GetBytes(Address, false).ToString(string.Empty));
            sb.Append(new byte[1] {RecordType}.ToHexString());
            sb.Append(Data.ToString(string.Empty));
            sb.Append(new byte[1] {Crc}.ToHexString());
            // Each line ends with the platform's line break.
            sb.Append(Environment.NewLine);
        }

        public string Encode()
        {
            if (Data == null)
                throw new NullReferenceException("Data can`t be  null");

            byte byteCount = (byte) (Data == null ? 0 : Data.Length);
            // The capacity covers the fixed fields and line break plus two hex digits per data
            // byte.
            var sb = new StringBuilder(12 + byteCount * 2);
            Encode(sb);
            return sb.ToString();
        }

        private void Decode(string recordLine)
        {
            byte recordCrc;
            // The checksum is computed during parsing over every byte except the last.
            var recordBytes = GetRecordBytes(recordLine, out recordCrc);

            Crc = recordCrc;
            // The last parsed byte is the checksum written in the line.
            IsCrcValid = recordBytes[recordBytes.Length - 1] == recordCrc;

            if (!IsCrcValid)
                throw new FormatException("Record has invalid crc");

            // Byte 3 is the type, after the count byte and the two address bytes.
            RecordType = recordBytes[3];
            CheckBytesCount(recordBytes);

            var count = recordBytes[0];
            // Data starts at byte 4 and spans the count, which CheckBytesCount has just matched
            // against the line length.
            Data = recordBytes.Copy(4, count);

            // The address is read big-endian from bytes 1 and 2.
            Address = recordBytes.ToUInt16(1, false);

            switch (RecordType)
            {
                case 0x00:
                    break;
                case 0x01:
                    if (Address != 0)
                        throw new FormatException("Record must have zero filed address _availableSteps");

                    break;
                case 0x02:
                case 0x04:
                    if (Address != 0)
                        throw new FormatException("Record must have zero filed address _availableSteps");

                    // Example: type 0x02 with data 12 34 gives 0x1234 * 16 = 0x12340; type 0x04
                    // with data 00 01 gives 0x10000.
                    Value = (uint) (Data.ToUInt16(0, false)*(RecordType == 0x02 ? 16 : 65536));

                    break;
                case 0x03:
                    var csValue = Data.ToUInt16(0, false);
                    var ipValue = Data.ToUInt16(2, false);
                    Value = new[] {csValue, ipValue};
                    break;
                case 0x05:
                    Value = Data.ToUInt32(0, false);
                    break;
                default:
                    // Unknown types fail decoding, and HexFile reports them with the line number.
                    throw new FormatException($"Record has invalid type: {RecordType}");
            }
        }

        // start code excluded
        private byte[] GetRecordBytes(string recordLine, out byte calculatedCrc)
        {
            // The line length minus the ':' halved; the last byte is the stored checksum and is
            // left out of the sum.
            var recordBytes = new byte[(recordLine.Length - 1)/2];
            int offset = 1;
            int i;
            var sum = 0;
            for (i = 0; i < recordBytes.Length - 1; i++)
            {
                recordBytes[i] = Convert.ToByte(recordLine.Substring(offset, 2), 16);
                sum += recordBytes[i];
                offset += 2;
            }

            recordBytes[i] = Convert.ToByte(recordLine.Substring(offset, 2), 16);

            // Two's complement of the low byte of the sum. Example: 02 00 00 04 00 01 sums to 7,
            // so the checksum is 256 - 7 = 0xF9; a sum ending in 0x00 gives 256, which the byte
            // cast turns into 0.
            calculatedCrc = (byte) (256 - (sum & 0xFF));

            return recordBytes;
        }

        public void UpdateCrc()
        {
            byte byteCount = (byte) (Data == null ? 0 : Data.Length);
            var sum = 0;
            sum += byteCount;
            // Byte order does not matter here because both address bytes are simply added.
            var DigitsAddress = BitConverterExtension.GetBytes(Address, true);
            sum += DigitsAddress[0];
            sum += DigitsAddress[1];
            sum += RecordType;
            for (int i = 0; i < byteCount; i++)
            {
                sum += Data[i];
            }

            Crc = (byte) (256 - (sum & 0xFF));
            
            // The record counts as valid because Crc now matches the current fields.
            IsCrcValid = true;
        }

        private void CheckBytesCount(byte[] recordBytes)
        {
            var count = recordBytes[0];
            // Fixed data lengths per type: 0 for end of file, 2 for address records, 4 for types
            // 0x03 and 0x05; data records take any count.
            switch (recordBytes[3])
            {
                case 0x00:
                    break;
                case 0x01:
                    if (count != 0)
                        throw new FormatException("Record has invalid byte count _availableSteps");

                    break;
                case 0x02:
                case 0x04:
                    if (count != 0x02)
                        throw new FormatException("Record has invalid byte count _availableSteps");

                    break;
                case 0x03:
                case 0x05:
                    if (count != 0x04)
                        throw new FormatException("Record has invalid byte count _availableSteps");
                    break;
            }

            // Example: a data record with four bytes has 19 characters, so 9 bytes, and 9 - 5 = 4
            // matches the count.
            var actualData = recordBytes.Length - 5; // exclude byte count, address, type and crc  
            if (count != actualData)
                throw new FormatException(
                    $"Record has invalid data length, current: {actualData}, expected: {count}");
        }
    }
}
