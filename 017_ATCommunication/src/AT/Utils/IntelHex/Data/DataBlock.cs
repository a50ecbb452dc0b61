using System;
using System.Collections.Generic;
using System.Text;
using Apt.Utils.Conversion;

namespace AT.Utils.IntelHex.Data
{    
    /// <summary>
    /// One Intel HEX record. ExtendedAddress is BaseAddress plus the 16-bit Address field.
    /// </summary>
    public class DataBlock
    {
        #region Properties
        /// <summary>
        /// Address in 2 bytes
        /// </summary>
        public ushort Address { get; set; }
        /// <summary>
        /// Base address used to calculate expanded address
        /// </summary>
        public uint BaseAddress { get; set; }
        /// <summary>
        /// Address 
        /// </summary>
        public uint ExtendedAddress { get { return BaseAddress + Address; } }

        public uint LastExtendedAddress { get { return ExtendedAddress + (uint)Data.Length; } }

        public RecordTypes RecordType { get; set; }
        public byte Crc { get; set; }
        public bool IsCrcValid { get; set; }
        public object Value;

        public byte[] Data { get; set; }



        #endregion
        #region Constructors

        internal DataBlock(uint baseAddress, UInt16 address, byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            BaseAddress = baseAddress;
            Address = address;
            Data = data;
            UpdateCrc();
        }

        internal DataBlock(uint baseAddress, string recordLine)
        {
            Decode(baseAddress, recordLine);
        }

        /// <summary>
        /// The copy takes only Address and Data. The base, type, checksum and Value keep their
        /// defaults.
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

        private void Decode(uint baseAddress, string recordLine)
        {
            /*  The first field is the Start Code, one ASCII colon ':'.
            The next field is the Byte Count field, consisting of a pair of
            hex digits for 1 record (byte) byte of data (HH) present in the data field. An end of file record contains '00' in
            this field. The maximum number of bytes in a record is FF.
            The next field is the Address field, constisting of 4 hex digits. For ExtendedSegmentAddress 20/32 records, this field
            has the value '0000'. For data records, this field contains
            the starting load offset of the bytes. For End Of File records, this
            field usually contains the value 0000.
            The next field is the Record Type field, specifying the record type.
            The data field is a sequence of n bytes of __data, represented as 2n
            hex digits.
            The last field in every record is the CheckSum field. It consist of 2
            hex digits representing the least significant byte of the 2’s complement of the summation of the byte count, Address fields,
            Record type and __data field bytes.*/
            BaseAddress = baseAddress;
            byte crc;
            // The returned array holds every byte including the stored checksum as its last
            // element. crc is computed over all the bytes before it.
            var decodedBytes = GetRecordBytes(recordLine, out crc);
            Crc = crc;
            IsCrcValid = decodedBytes[decodedBytes.Length - 1] == crc;
            if (!IsCrcValid)
                throw new FormatException("Record has invalid crc");

            // Reading index 3 assumes the record has at least 5 bytes. Shorter lines throw
            // IndexOutOfRangeException.
            RecordType = (RecordTypes)decodedBytes[3];
            CheckBytesCount(decodedBytes);
            var dataLength = decodedBytes[0];
            Data = new byte[dataLength];
            Array.Copy(decodedBytes, 4, Data, 0, dataLength);
            // The address field is big-endian, at bytes 1 and 2.
            Address = decodedBytes.ToUInt16(1, false);
            switch (RecordType)
            {
                case RecordTypes.Address16b:
                    break;
                case RecordTypes.EndOfFile:
                    if (Address != 0)
                        throw new FormatException("Record must have zero filed address _availableSteps");
                    break;
                case RecordTypes.ExtendedSegmentAddress20b:
                case RecordTypes.ExtendedSegmentAddress32b:
                    if (Address != 0)
                        throw new FormatException("Record must have zero filed address _availableSteps");
                    //first two bytes represent value, second must be zero bue we don't care about
                    var extendAddres = Data.ToUInt16(0, false);
                    // A 20-bit segment value is shifted left by 4 bits and a 32-bit linear value
                    // by 16. For example, 0x1000 gives 0x10000 or 0x10000000.
                    Value = (uint)extendAddres * (RecordType == RecordTypes.ExtendedSegmentAddress20b ? 16u : 65536u);
                    break;
                case RecordTypes.StartExecutionAddress20b:
                    var addressToJumpCs = Data.ToUInt16(0, false);
                    var addressToJumpIp = Data.ToUInt16(2, false);
                    Value = new[] { addressToJumpCs, addressToJumpIp };
                    break;
                case RecordTypes.StartExecutionAddress32b:
                    var addressToJump = Data.ToUInt32(0, false);
                    Value = addressToJump;
                    break;
                default:
                    throw new FormatException(string.Format("Record has invalid type: {0}", RecordType));
            }
        }

        private byte[] GetRecordBytes(string recordLine, out byte calculatedCrc)
        {
            // Drops the ":" and pairs the hex digits. A one-character line yields an empty array
            // and fails at the final parse.
            var bytes = new byte[(recordLine.Length - 1) / 2];
            var index = 1;
            int i = 0;
            calculatedCrc = 0;
            for (; i < bytes.Length - 1; i++)
            {
                bytes[i] = Convert.ToByte(recordLine.Substring(index, 2), 16);
                calculatedCrc += bytes[i];
                index += 2;
            }
            bytes[i] = Convert.ToByte(recordLine.Substring(index, 2), 16);
            // Two's complement of the byte sum, wrapping modulo 256. For a sum of 0x37, the
            // checksum is 0xC9.
            calculatedCrc = (byte)(0x100 - calculatedCrc);
            return bytes;
        }

        private void UpdateCrc()
        {
            // Byte count is the length truncated to a byte, so data over 255 bytes makes the
            // checksum and count field wrong.
            var count = (byte)(Data == null ? 0 : Data.Length);
            var sum = count;
            // The address bytes are folded in, in big-endian order to match the record layout.
            byte[] haddress = BitConverterExtension.GetBytes(Address, true);
            sum += haddress[0];
            sum += haddress[1];
            sum += (byte)RecordType;

            if (Data != null)
            {
                for (int i = 0; i < count; i++)
                {
                    sum += Data[i];
                }
            }
            Crc = (byte)(0x100 - sum);
            IsCrcValid = true;
        }



        private void CheckBytesCount(byte[] recordBytes)
        {
            var countField = recordBytes[0];
            var recordType = (RecordTypes)recordBytes[3];
            switch (recordType)
            {
                case RecordTypes.EndOfFile:
                    if (countField != 0)
                        throw new FormatException("Record has invalid byte count _availableSteps");
                    break;
                case RecordTypes.ExtendedSegmentAddress20b:
                case RecordTypes.ExtendedSegmentAddress32b:
                    if (countField != 2)
                        throw new FormatException("Record has invalid byte count _availableSteps");
                    break;
                case RecordTypes.StartExecutionAddress20b:
                case RecordTypes.StartExecutionAddress32b:
                    if (countField != 4)
                        throw new FormatException("Record has invalid byte count _availableSteps");
                    break;
            }
            //last byte is reserved for check sum
            var actualCount = recordBytes.Length - 5;
            if (countField != actualCount)
                throw new FormatException(string.Format("Record has invalid data length, current: {0}, expected: {1}", actualCount, countField));
        }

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

        internal void Write(byte[] source, int sourceIndex, int index, int count, byte fillByte)
        {
            EnsureCapacity(index + count, fillByte);

            Array.Copy(source, sourceIndex, Data, index, count);
            // The checksum is recomputed after every write, so that encoding stays valid.
            UpdateCrc();
        }

        public string ToHexString()
        {
            var sb = new StringBuilder();
            ToHexString(sb);
            return sb.ToString();
        }
        internal void ToHexString(StringBuilder sb)
        {
            var count = (byte)(Data == null ? 0 : Data.Length);
            sb.Append(':');
            sb.AppendFormat("{0:X2}", count);
            sb.AppendFormat("{0:X4}", Address);
            sb.AppendFormat("{0:X2}", (byte)RecordType);
            if (Data != null)
            {
                var hexData = Data.ToString(0, Data.Length, ArrayExtension.ElementFormat.Hex, string.Empty , 2, 0);
                sb.Append(hexData);
            }
            sb.AppendFormat("{0:X2}", Crc);

            // Each record ends with the platform newline, which matches the separator Decode
            // splits on.
            sb.Append(Environment.NewLine);
        }

        public override string ToString()
        {
            var sValue = string.Empty;
            var valueArray = Value as ushort[];
            if (valueArray != null)
                sValue = ListToString(valueArray, "{0:X2} ");
            else if (Value != null)
                sValue = Value.ToString();
            return string.Format("Address {0:X4}; RecordType {1}; Crc {2}; IsCrcValid {3}; Value: {4}; FileString: {5}",
                Address, RecordType, Crc, IsCrcValid, Value == null ? "null" : sValue, Data == null ? "null" : ArrayExtension.ToString(Data));
        }

        private static string ListToString<T>(IList<T> array, string elementFormat)
        {
            var sb = new StringBuilder(array.Count * elementFormat.Length);
            foreach (var t in array)
            {
                sb.AppendFormat(elementFormat, t);
            }
            return sb.ToString();
        }

        #endregion
    }
}
