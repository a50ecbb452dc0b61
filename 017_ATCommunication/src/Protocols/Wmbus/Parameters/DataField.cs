/*
 * Decodes the data-type nibble of a DIF byte and works out how many data bytes follow it.
 * Fixed-size types get Size from the static table when the object is built. Variable-length and
 * special-function types leave Size null, and GetDataSize measures them from the buffer instead;
 * Parameter may fill in Size and Lvar later.
 */
using System;

namespace AT.Communication.Protocols.Wmbus.Parameters
{
	public class DataField
	{
		private readonly bool _isVariableLength;

		public DataFieldTypes Type { get; private set; }
		public int? Size { get; internal set; }
		public bool SpecialFunction { get; private set; }
		public byte? Lvar { get; internal set; }
		public VariableLengthTypes? VariableLengthType { get; internal set; }

		public DataField(byte dif)
		{
			// Only the low four bits pick the type; for example, 0x84 and 0x04 give the same type.
			Type = (DataFieldTypes)(dif & 0xF);
			if (Type == DataFieldTypes.DIF_VARIABLE_LENGTH)
			{
				_isVariableLength = true;
				return;
			}

			if (Type == DataFieldTypes.DIF_SPECIAL_FUNCTION)
			{
				SpecialFunction = true;
				return;
			}

			Size = GetDataSize(Type);
		}

		public int GetDataSize(byte[] data, int index)
		{
			if (_isVariableLength)
				return VariableLength.GetLength(data[index]) + 1;

			if (SpecialFunction)
				return data.Length - index;

			if (Size != null)
				return Size.Value;

			throw new Exception("Unknown value");
		}

		public override string ToString()
		{
			return Type.ToString();
		}

		public static byte GetDataSize(DataFieldTypes dataFieldType)
		{
			switch (dataFieldType)
			{
				case DataFieldTypes.DIF_NO_DATA:
					return 0;
				case DataFieldTypes.DIF_8_BIT_INTEGER:
					return 1;
				case DataFieldTypes.DIF_16_BIT_INTEGER:
					return 2;
				case DataFieldTypes.DIF_24_BIT_INTEGER:
					return 3;
				case DataFieldTypes.DIF_32_BIT_INTEGER:
					return 4;
				case DataFieldTypes.DIF_32_BIT_REAL:
					return 4;
				case DataFieldTypes.DIF_48_BIT_INTEGER:
					return 6;
				case DataFieldTypes.DIF_64_BIT_INTEGER:
					return 8;
				case DataFieldTypes.DIF_SELECTION_FOR_READOUT:
					return 0;
				case DataFieldTypes.DIF_2_DIGIT_BCD:
					return 1;
				case DataFieldTypes.DIF_4_DIGIT_BCD:
					return 2;
				case DataFieldTypes.DIF_6_DIGIT_BCD:
					return 3;
				case DataFieldTypes.DIF_8_DIGIT_BCD:
					return 4;
				case DataFieldTypes.DIF_12_DIGIT_BCD:
					return 6;
				// Any type not listed above, including variable length and special function, maps
				// to 0.
				default:
					return 0;
			}
		}
	}
}
