/*
 * Writable 16-bit threshold, register 0x5C. Its raw value is converted to and from an energy
 * figure with the fixed factor 466.03 / 1000 rather than the VIB multiplier, and writes are
 * limited to 500 through 3000.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Thresholds
{
	public class BatteryPowerOverflowThreshold : WmbusRegisterUInt16
	{
        private const decimal Multiplier = 466.03M;

		internal BatteryPowerOverflowThreshold() { }

		internal override VIF_CODES VifCode
		{
			get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
		}

        public override bool IsReadOnly
		{
			get { return false; }
		}

		internal override DataFieldTypes Type
		{
			get { return DataFieldTypes.DIF_16_BIT_INTEGER; }
		}

		public override byte Number
		{
			get { return 0x5C; }
		}

		public override bool CanBeSaved
		{
			get { return true; }
		}

		public override bool CanBeRead
		{
			get { return true; }
		}

		public override bool CanBeReset
		{
			get { return false; }
		}

        public override UInt16 OnDecode(Parameter parameter)
		{
            return CalculateEnergy((UInt16)parameter.DataValue);
		}

        protected override byte[] OnEncode(UInt16 value)
		{
            UInt16 registerValue = CalculateRegister(value);
            Parameter.Encode(registerValue);
            return Parameter.Data;
		}

		public override UInt16 MinValue
		{
			get { return 500; }
		}

		public override UInt16 MaxValue
		{
			get { return 3000; }
		}

        public UInt16 CalculateEnergy(UInt16 value)
		{
            // Example: raw 2146 gives 466.03 × 2146 / 1000 = 1000.10, which rounds to 1000.
            return (UInt16)MathExtensions.Round((Multiplier * value) / 1000, 0); 
		}

        public UInt16 CalculateRegister(UInt16 energy)
		{
            // This is the inverse, with truncation: energy 1000 gives 1000000 / 466.03 = 2145.78,
            // cast to 2145, which decodes back to 999.63 and rounds to 1000. The maximum 3000 maps
            // to 6437, which fits in a UInt16.
            return (UInt16)((energy * 1000) / Multiplier);
		}
	}
}
