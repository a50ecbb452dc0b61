/*
 * Converts a read-only four-byte manufacturer-specific counter into a decimal by multiplying it by
 * a fixed factor. The reverse conversion divides by the factor and rounds to a whole uint. The
 * decoded value is reported as an instant-read numeric parameter with a milli prefix and a
 * cubic-metre unit.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;
using AT.Models.Parameters;
using Apt.Utils;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
	public class BatteryWear : WmbusRegisterDecimal
	{
		internal BatteryWear()
		{
		}

		internal override VIF_CODES VifCode
		{
			get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
		}

		internal override DataFieldTypes Type
		{
			get { return DataFieldTypes.DIF_32_BIT_INTEGER; }
		}

		public override byte Number { get { return 0x3B; } }

		public override bool IsReadOnly { get { return true; } }

		static readonly decimal Multiplier = 0.000007111161974517433432517m;

		public override decimal MinValue { get { return 0; } }

		public override bool CanBeSaved { get { return false; } }

		public override bool CanBeRead { get { return true; } }

		public override bool CanBeReset { get { return false; } }

		public override decimal OnDecode(Parameter parameter)
		{
			// A raw count of 1 000 000 decodes to about 7.1112, and a raw 0 gives 0, matching
			// MinValue.
			return BitConverterExtension.ToUInt32(parameter.Data, 0, true) * Multiplier;
		}

		protected override byte[] OnEncode(decimal value)
		{
			// Dividing by the factor and rounding reverses decode for values that came from a
			// whole count. The bytes are written into Parameter, and its Data is returned.
			var data = BitConverterExtension.GetBytes((uint)((value / Multiplier).Round(0)), true);

			Parameter.Decode(data);

			return Parameter.Data;
		}

		internal override bool HasInstantReadParameters { get { return true; } }

		public override ParameterBase[] GetParameters()
		{
			return new ParameterBase[] { new Numeric(Types.LooseOfTheBattery, Value, SiPrefixes.Mili, Units.M3) };
		}
	}
}
