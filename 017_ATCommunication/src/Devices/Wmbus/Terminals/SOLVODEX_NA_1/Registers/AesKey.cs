/*
 * Security-key register number 39. It is writable and savable, and is carried as a variable-length
 * binary field of fixed length 16. Both decoding and encoding pass through the Parameter's
 * DataValue.
 */
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
	public class AesKey : WmbusRegister<byte[]>
	{
		internal override ValueTypes ValueType
		{
			get { return ValueTypes.SecurityKey; }
		}

		internal override DataFieldTypes Type
		{
			get { return DataFieldTypes.DIF_VARIABLE_LENGTH; }
		}

		internal override VariableLengthTypes? VariableLengthType
		{
			get { return VariableLengthTypes.LVAR_BINARY_NUMBER_16_32; }
		}

		/// <summary>
		/// The length is always 16, and the setter ignores any value assigned to it.
		/// </summary>
		public override byte Length
		{
			get { return 16; }
			set { }
		}

		public override byte Number { get { return 39; } }

		internal override VIF_CODES VifCode
		{
			get { return VIF_CODES.VIF_FD_SECURITY_KEY; }
		}

		public override bool IsReadOnly { get { return false; } }

		internal AesKey()
		{
		}

		public override bool CanBeSaved { get { return true; } }

		public override bool CanBeRead { get { return true; } }

		public override bool CanBeReset { get { return false; } }

		public override byte[] OnDecode(Parameter parameter)
		{
			return (byte[])parameter.DataValue;
		}

		protected override byte[] OnEncode(byte[] value)
		{
			// The key is handed to Parameter.Encode, and the result is read back from DataValue,
			// not from Data.
			Parameter.Encode(value);
			return (byte[])(Parameter.DataValue);
		}
	}
}
