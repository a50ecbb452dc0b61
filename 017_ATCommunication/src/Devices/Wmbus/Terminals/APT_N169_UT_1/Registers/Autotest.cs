/*
 * Exposes a read-only four-byte manufacturer-specific register whose bytes are parsed by
 * Data.EeAutotest from offset 0. Writing is refused. The decoded reset count, memory address and
 * value are reported as three numeric instant-read parameters.
 */
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
	public class Autotest : WmbusRegister<Registers.Data.EeAutotest>
	{
		internal override VIF_CODES VifCode
		{
			get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
		}

		internal override DataFieldTypes Type
		{
			get { return DataFieldTypes.DIF_32_BIT_INTEGER; }
		}

		public override byte Number { get { return 0x3F; } }

		public override bool IsReadOnly { get { return true; } }

		public override bool CanBeSaved { get { return false; } }

		public override bool CanBeRead { get { return true; } }

		public override bool CanBeReset { get { return false; } }

		internal Autotest()
		{
		}

		public override Data.EeAutotest OnDecode(Parameter parameter)
		{
			var data = parameter.Data;
			var value = new Data.EeAutotest();
			// Parsing is left entirely to EeAutotest.Decode; the register adds no checks beyond
			// the length check in the base class.
			value.Decode(data, 0);
			return value;
		}

		protected override byte[] OnEncode(Data.EeAutotest value)
		{
			throw new System.NotSupportedException();
		}

		internal override bool HasInstantReadParameters { get { return true; } }

		public override ParameterBase[] GetParameters()
		{
			return new ParameterBase[] { new Numeric(Types.WriteOperationsThatAutoresetWasPerformed, Value.ResetsCount), new Numeric(Types.MemoryAddressCells, Value.Adress), new Numeric(Types.ProtocolParameterValue, Value.Value) };
		}
	}
}
