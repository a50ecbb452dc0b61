/*
 * Decodes a second read-only four-byte manufacturer-specific counter, register 0x3C, with the same
 * fixed factor as BatteryWear. It reports the value as wear over the device's whole operating
 * time, with a milli prefix and a cubic-metre unit.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;
using AT.Models.Parameters;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
	public class BatteryWearCopy : WmbusRegisterDecimal
	{
		internal BatteryWearCopy()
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

		public override byte Number { get { return 0x3C; } }

		public override bool IsReadOnly { get { return true; } }

		static readonly decimal Multiplier = 0.000007111161974517433432517m;

		public override decimal MinValue { get { return 0; } }

		public override bool CanBeSaved { get { return false; } }

		public override bool CanBeRead { get { return true; } }

		public override bool CanBeReset { get { return false; } }

		public override decimal OnDecode(Parameter parameter)
		{
			// A raw count of 2 000 000 decodes to about 14.2223.
			return BitConverterExtension.ToUInt32(parameter.Data, 0, true) * Multiplier;
		}

		protected override byte[] OnEncode(decimal value)
		{
			// Encoding divides by the factor and rounds to a whole count. It then loads the bytes
			// into Parameter before returning its Data.
			var data = BitConverterExtension.GetBytes((uint)((value / Multiplier).Round(0)), true);

			Parameter.Decode(data);

			return Parameter.Data;
		}

		internal override bool HasInstantReadParameters { get { return true; } }

		public override ParameterBase[] GetParameters()
		{
			return new ParameterBase[] { new Numeric(Types.WearTheBatteryForTheEntireOperatingTimeOfTheDevice, Value, SiPrefixes.Mili, Units.M3) };
		}
	}
}
