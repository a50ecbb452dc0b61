/*
 * Models one Intel HEX record: a 16-bit local address added to a 32-bit base, a record type, the
 * data bytes and a checksum. A block is built either from raw bytes, which computes its checksum,
 * or by decoding a text record line, which checks the checksum, the byte count and the rules for
 * each type, and fills Value for address and start records. Write grows the data with a fill byte
 * and recomputes the checksum. ToHexString turns the block back into a ':' record line. The copy
 * constructor gives the copy its own data array.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Apt.Utils.Conversion;

namespace Apt.Utils.HexFormats.IntelHex.Data
{
	/// <summary>
	/// Pozwala blokom przechowującym dane posiadać ten sam adres 16-bitowy.
	/// </summary>
	public class DataBlock
	{
		#region Public data
		/// <summary>
		/// Decode sets this to a uint segment base for both extended segment address types, to a
		/// two-element ushort array for StartExecutionAddress20b and to a uint for
		/// StartExecutionAddress32b; for other types it stays null.
		/// </summary>
		public object Value;
		#endregion

		#region Public properties

		/// <summary>
		/// Lokalny adres bloku danych.
		/// </summary>
		public ushort Address { get; set; }

		/// <summary>
		/// Adres bazowy na bazie którego tworzony jest pełny adres (sam w sobie jest pełnym adresem).
		/// </summary>
		public uint BaseAddress { get; set; }

        /// <summary>
        /// Adres globalny/rozszerzony obiektu.
        /// </summary>
        public uint ExtendedAddress 
        {
		    // Both parts are added, so base 0x10000 with local address 0x2345 gives 0x12345.
		    get { return this.BaseAddress + Address; }
        }

        /// <summary>
        /// Adres globalny/rozszerzony ostatniego odwołującego się do ostatniego bajtu/wskaźnika obiektu.
        /// </summary>
        public uint LastExtendedAddress { get { return this.ExtendedAddress + (uint)Data.Length; } }

        /// <summary>
        /// Typ bloku danych.
        /// </summary>
        public RecordTypes RecordType { get; set; }

        /// <summary>
        /// Crc bieżącego rekordu.
        /// </summary>
        public byte Crc { get; set; }

        /// <summary>
        /// Czy rekord zakodowany w tekstowej reprezentacji ma poprawnie obliczonego parzystości.
        /// </summary>
        public bool IsCrcValid { get; set; }

        /// <summary>
        /// Dane.
        /// </summary>
        public byte[] Data { get; set; }
		#endregion

		#region Contruction
		
		/// <summary>
		/// Inicjalizuje obiekt określając jego dane oraz adres bazowy i adres lokalny.
		/// </summary>
		/// <param name="baseAddress">Bazowy adres bloku.</param>
		/// <param name="address">Adres blobu względem wartości baseAddress.</param>
		/// <param name="data">Znaczenie bajtu.</param>
		internal DataBlock(uint baseAddress, ushort address, byte[] data)
        {
	        // The array is stored as given, not copied, so later changes by the caller show in the
	        // block. The checksum is computed at once from the current address, type and data.
	        if (data == null)
	        {
		        throw new ArgumentNullException("data");
	        }

	        BaseAddress = baseAddress;
	        Address = address;
	        this.Data = data;
	        UpdateCrc();
        }

		/// <summary>
		/// Dekoduje podanego rekordu zakodowanego w tekscie.
		/// </summary>
		/// <param name="baseAddress">Adres bazowy.</param>
		/// <param name="recordLine">Linia z zakodowanym blokiem danych w formacie Intel Hex.</param>
		internal DataBlock(uint baseAddress, string recordLine)
		{
			// Decoding throws FormatException on a bad checksum, byte count or type, so no block
			// is created from such a line.
			Decode(baseAddress, recordLine);
		}

		internal DataBlock(DataBlock dataBlock)
		{
			if (dataBlock == null)
			{
				throw new ArgumentNullException("dataBlock");
			}

			BaseAddress = dataBlock.BaseAddress;
			Address = dataBlock.Address;
			RecordType = dataBlock.RecordType;
			// Value is assigned by reference, so a ushort array Value is shared by both blocks,
			// while Data below gets a new array.
			Value = dataBlock.Value;
			Crc = dataBlock.Crc;
			IsCrcValid = dataBlock.IsCrcValid;
			this.Data = new byte[dataBlock.Data.Length];
			Array.Copy(dataBlock.Data, 0, this.Data, 0, this.Data.Length);
		}

        #endregion

        #region Class methods
        /// <summary> 
        /// Szybkie wpisywanie danych.
        /// </summary>
        /// <param name="source">Źródło danych.</param>
        /// <param name="sourceIndex">Indeks źródła od którego należy rozpocząć kopiowanie danych.</param>
        /// <param name="index">Indeks od którego należy wpisywać dane w tym bloku.</param>
        /// <param name="count">Ilość danych do skopiowania z bufora.</param>
        /// <param name="fillByte">Bajt wypełnienia.</param>
        internal void Write(byte[] source, int sourceIndex, int index, int count, byte fillByte)
        {
	        // EnsureCapacity runs first so that index + count fits; bytes between the old end and
	        // index become fillByte. With 4 data bytes, index 6 and count 2 the block grows to 8
	        // bytes, and positions 4 and 5 are filled. The checksum is recomputed after the copy
	        // so ToHexString stays consistent.
	        EnsureCapacity(index + count, fillByte);
            Array.Copy(source, sourceIndex, Data, index, count);
            UpdateCrc();
        }

		public string ToHexString()
		{
			var sb = new StringBuilder();

			ToHexString(sb);

			return sb.ToString();
		}
        #endregion

		#region Public methods
		/// <summary>
		/// Appends ':' and then the byte count, the four-digit local address, the record type, the
		/// data bytes and the checksum, and ends with Environment.NewLine. Only the 16-bit Address
		/// is written; BaseAddress is not part of the line.
		/// </summary>
		internal void ToHexString(StringBuilder sb)
		{
			byte byteCount = (byte)(Data == null ? 0 : Data.Length);

			sb.Append(':');
			sb.AppendFormat("{0:X2}", byteCount);
			sb.AppendFormat("{0:X4}", Address);
			sb.AppendFormat("{0:X2}", (byte)RecordType);
			if (Data != null)
			{
				var _data = Data.ToString(0, Data.Length, ArrayExtension.ElementFormat.Hex, string.Empty, 2);
				sb.Append(_data);
			}
			sb.AppendFormat("{0:X2}", Crc);
			sb.Append(Environment.NewLine);
		}

		private static string ListToString<T>(IList<T> array, string elementFormat)
		{
			var stringBuilder = new StringBuilder(array.Count * elementFormat.Length);

			foreach (var element in array)
			{
				stringBuilder.AppendFormat(elementFormat, element);
			}
			return stringBuilder.ToString();
		}

		public override string ToString()
		{
			var valueStr = string.Empty;

			// A ushort array Value, from a StartExecutionAddress20b record, is printed as hex
			// words separated by spaces; any other non-null Value uses its own ToString.
			var array = Value as ushort[];
			if (array != null)
			{
				valueStr = ListToString(array, "{0:X2} ");
			}
			else if (Value != null)
			{
				valueStr = Value.ToString();
			}

			return string.Format("Address {0:X4}; RecordType {1}; Crc {2}; IsCrcValid {3}; Value: {4}; FileString: {5}",
				Address, RecordType, Crc, IsCrcValid, Value == null ? "null" : valueStr, Data == null ? "null" : ArrayExtension.ToString(Data));
		}
		#endregion

		#region Private methods

		private void Decode(uint baseAddress, string recordLine)
		{
			BaseAddress = baseAddress;

			// The checksum is computed over every byte except the last and is then compared with
			// that last byte, which the line carries as its checksum.
			byte calculatedCrc;
			var recordBytes = GetRecordBytes(recordLine, out calculatedCrc);
			Crc = calculatedCrc;
			IsCrcValid = recordBytes[recordBytes.Length - 1] == calculatedCrc;

			if (!IsCrcValid)
			{
				throw new FormatException("Record has invalid crc");
			}

			// Layout of recordBytes: [0] byte count, [1] and [2] address, [3] type, then the data,
			// then the checksum as the last byte.
			RecordType = (RecordTypes)recordBytes[3];

			// This must run before the copy below: it ensures byteCount matches the bytes actually
			// present, so the Array.Copy range is valid.
			CheckBytesCount(recordBytes);

			var byteCount = recordBytes[0];
			Data = new byte[byteCount];
			Array.Copy(recordBytes, 4, Data, 0, byteCount);
			Address = BitConverterExtension.ToUInt16(recordBytes, 1, false);

			switch (RecordType)
			{
				case RecordTypes.Address16b:
					break;

				case RecordTypes.EndOfFile:
					if (Address != 0)
					{
						throw new FormatException("Record must have zero filed address _availableSteps");
					}
					break;

				case RecordTypes.ExtendedSegmentAddress20b:
				case RecordTypes.ExtendedSegmentAddress32b:
					if (Address != 0)
					{
						throw new FormatException("Record must have zero filed address _availableSteps");
					}

					// A segment value S read from the two data bytes gives S * 16 for the 20b type
					// and S * 0x10000 for the 32b type, so S = 0x1234 gives 0x12340 or 0x12340000.
					var timesMicroseconds = BitConverterExtension.ToUInt16(Data, 0, false);
					Value = timesMicroseconds * (uint)(RecordType == RecordTypes.ExtendedSegmentAddress20b ? 16 : 0x10000);
					break;

				case RecordTypes.StartExecutionAddress20b:
					// The four data bytes are read as two 16-bit words and stored in the order cs,
					// ip.
					var cs = BitConverterExtension.ToUInt16(Data, 0, false);
					var ip = BitConverterExtension.ToUInt16(Data, 2, false);
					Value = new [] { cs, ip };
					break;

				case RecordTypes.StartExecutionAddress32b:
					Value = BitConverterExtension.ToUInt32(Data, 0, false);
					break;

				// Types not listed here fail at this point, although CheckBytesCount lets them
				// through as long as their length matches.
				default:
					throw new FormatException(string.Format("Record has invalid type: {0}", RecordType));
			}
		}

		private byte[] GetRecordBytes(string recordLine, out byte calculatedCrc)
		{
			// The leading ':' is skipped and each pair of characters becomes one byte, so an
			// 11-character line gives 5 bytes.
			var recordBytes = new byte[((recordLine.Length - 1) / 2)];
			var sourceIndex = 1;
			var index = 0;
			calculatedCrc = 0;

			// The loop stops one byte early; the last byte is read separately and left out of the
			// sum.
			for (; index < recordBytes.Length - 1; index++)
			{
				recordBytes[index] = Convert.ToByte(recordLine.Substring(sourceIndex, 2), 16);
				calculatedCrc += recordBytes[index];
				sourceIndex += 2;
			}
			
			recordBytes[index] = Convert.ToByte(recordLine.Substring(sourceIndex, 2), 16);
			// Example: bytes 02 00 00 04 00 01 sum to 7, so the expected checksum is 256 - 7 = 249
			// (0xF9). The byte sum wraps, so a sum of 0 gives 0.
			calculatedCrc = (byte) (256 - calculatedCrc);

			return recordBytes;
		}

		private void UpdateCrc()
		{
			byte byteCount = (byte)(Data == null ? 0 : Data.Length);

			// Same rule as Decode: the checksum is the two's complement of the byte sum of count,
			// both address bytes, type and data, so all bytes of a valid record add up to 0 modulo
			// 256. The order of the address bytes does not change the sum.
			byte crc = byteCount;
			var addrBytes = BitConverterExtension.GetBytes(Address, true); 
			crc += addrBytes[0];
			crc += addrBytes[1];
			crc += (byte)RecordType;

			if (Data != null)
			{
				for (var i = 0; i < byteCount; i++)
				{
					crc += Data[i];
				}
			}

			Crc = (byte)(256 - crc);
			// The flag is set to true because the checksum was just computed from the fields
			// themselves.
			IsCrcValid = true;
		}

		private void CheckBytesCount(byte[] recordBytes)
		{
			var byteCount = recordBytes[0];
			var type = (RecordTypes)recordBytes[3];

			// Fixed lengths: end of file 0, extended segment 2, start address 4. Other types are
			// checked only against the real length below.
			switch (type)
			{
				case RecordTypes.EndOfFile:
					if (byteCount != 0)
					{
						throw new FormatException("Record has invalid byte count _availableSteps");
					}
					break;

				case RecordTypes.ExtendedSegmentAddress20b:
				case RecordTypes.ExtendedSegmentAddress32b:
					if (byteCount != 2)
					{
						throw new FormatException("Record has invalid byte count _availableSteps");
					}
					break;

				case RecordTypes.StartExecutionAddress20b:
				case RecordTypes.StartExecutionAddress32b:
					if (byteCount != 4)
					{
						throw new FormatException("Record has invalid byte count _availableSteps");
					}
					break;
			}

			// 5 stands for the count, the two address bytes, the type and the checksum, so a
			// record with byte count 2 must decode to 7 bytes.
			var realDataSize = recordBytes.Length - 5;
			if (byteCount != realDataSize)
			{
				throw new FormatException(string.Format(
					"Record has invalid data length, current: {0}, expected: {1}", realDataSize, byteCount));
			}
		}

		private void EnsureCapacity(int capacity, byte fillByte)
		{
			// Null data becomes a new array set entirely to fillByte. Shorter data is copied into
			// a larger array, and only the added tail is filled. Data that is already long enough
			// is never shrunk.
			if (Data == null)
			{
				Data = new byte[capacity];
				Data.Fill(0, Data.Length, fillByte);
			}
			else
			{
				if (Data.Length < capacity)
				{
					var _newData = new byte[capacity];
					Array.Copy(Data, 0, _newData, 0, Data.Length);
					_newData.Fill(Data.Length, _newData.Length - Data.Length, fillByte);
					Data = _newData;
				}
			}
		}

		#endregion
	}
}
