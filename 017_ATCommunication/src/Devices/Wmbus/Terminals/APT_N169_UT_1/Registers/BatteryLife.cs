/*
 * Translates a 16-bit operating-time register counted in days into whole years and months and
 * back, using 365-day years and twelve equal months. The register is read-only, and its
 * instant-read parameter reports the years and months as a period in days.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using System;
using ValueTypes = AT.Communication.Protocols.Wmbus.Data.ValueTypes;
using Units = AT.Communication.Protocols.Wmbus.Data.Units;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
	public class BatteryLife : WmbusRegister<Data.BatteryLife>
	{
		internal BatteryLife()
		{
		}

		internal override Units Unit
		{
			get { return Units.TimeDays; }
		}

		internal override ValueTypes ValueType
		{
			get { return ValueTypes.OperatingTime; }
		}

		internal override DataFieldTypes Type
		{
			get { return DataFieldTypes.DIF_16_BIT_INTEGER; }
		}

		internal override VIF_CODES VifCode
		{
			get { return VIF_CODES.VIF_OPERATING_TIME_DAYS; }
		}

		public override byte Number { get { return 48; } }

		public override bool IsReadOnly { get { return true; } }

		public override bool CanBeSaved { get { return false; } }

		public override bool CanBeRead { get { return true; } }

		public override bool CanBeReset { get { return false; } }

		public override Data.BatteryLife OnDecode(Parameter parameter)
		{
			var tmpDays = (ushort)parameter.DataValue;

			// For 500 days, 500 / 365 ≈ 1.37 gives 1 year and 0.37 × 12 ≈ 4.43 gives 4 months; the
			// leftover days are dropped.
			var years = (byte)(tmpDays / 365.0m);
			var months = (byte)(((tmpDays / 365.0m) - years) * 12.0m);

			return new Data.BatteryLife(years, months);
		}

		protected override byte[] OnEncode(Data.BatteryLife value)
		{
			// For 1 year 4 months this is (1 + 4/12) × 365 ≈ 486.67, which goes through Ceiling(0)
			// before the ushort cast.
			var days = (ushort)((value.Year + value.Month / 12.0m) * 365m).Ceiling(0);

			Parameter.Encode(days);

			return Parameter.Data;
		}

		internal override bool HasInstantReadParameters { get { return true; } }

		public override ParameterBase[] GetParameters()
		{
			// Here the same 1 year 4 months is 365 + 121.67, and the int cast truncates it to 486
			// days.
			var days = (int)((Value.Year * 365.0m) + (Value.Month * 365.0m / 12m));
			return new ParameterBase[] { new Period(Types.TheLifeOfTheBatteryInDays, new TimeSpan(days, 0, 0, 0)) };
		}
	}
}
