/*
 * Converts between flow values and register values in two encodings. In the Dt form the register
 * is inversely proportional to flow, and in the Dv form it is proportional. Both are scaled by
 * 3600 over the averaging period, times the volume per revolution and a unit factor. The overloads
 * that take a pulse type supply the pulse weight in liters from WaterMeterPulse.
 */
using System;
using AT.Enums;
using AT.Meters;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Watermeters
{
	 internal static class ManufacturerFlowCalculator
	{
		private static decimal GetFlowMultiplier(Units unit)
		{
			// Only cubic meters per hour and per minute are supported, and any other unit throws.
			switch (unit)
			{
				case Units.M3perH:
					return 1.0M;
				case Units.CubicMetersPerMinute:
					return 1.0M / 60;
				default:
					throw new ArgumentOutOfRangeException("unit");
			}
		}

		public static decimal CalculateFlowDt0_3600(decimal vPerRev, int averageDurationPeriod, Units unit, decimal registerValue)
		{
			// Register 0 would divide by zero and throws, while 255 stands for no flow.
			if (registerValue == 0)
				throw new ArgumentOutOfRangeException("registerValue");

			if (registerValue == 255.0M)
				return 0;

			var s3 = GetFlowMultiplier(unit);
			// With volume 1, period 60 and cubic meters per hour, register 10 gives 60 / 10 = 6; a
			// period of 0 throws DivideByZeroException.
			return 3600.0M/averageDurationPeriod*(vPerRev*s3)/registerValue;
		}

		public static decimal CalculateFlowDv3600_900000(decimal vPerRev, int averageDurationPeriod, Units unit, decimal registerValue)
		{
			var s3 = GetFlowMultiplier(unit);
			// With the same inputs, register 2 gives 60 × 2 = 120.
			return 3600.0M / averageDurationPeriod * (vPerRev*s3) * registerValue;
		}

		public static decimal CalculateRegisterValueDt0_3600(decimal vPerRev, int averageDurationPeriod, Units unit, decimal value)
		{
			// Zero flow maps to 255, the no-flow code that the Dt decoder accepts.
			if (value == 0)
			{
				return 255.0M;
			}

			var s3 = GetFlowMultiplier(unit);
			return (3600.0M / averageDurationPeriod * (vPerRev * s3) / value).Round(0);
		}

		public static decimal CalculateRegisterValueDv3600_900000(decimal vPerRev, int averageDurationPeriod, Units unit, decimal value)
		{
			var s3 = GetFlowMultiplier(unit);
			// Inverse of the Dv form, rounded to a whole register value, so 120 gives 2 again.
			return (value / (3600.0M / averageDurationPeriod * (vPerRev * s3))).Round(0);
		}

		public static decimal CalculateFlowDt0_3600(WaterMeterPulseTypes pulseType, int averageDurationPeriod, Units unit, decimal registerValue)
		{
			return CalculateFlowDt0_3600(WaterMeterPulse.GetPulseWeightLiters(pulseType), averageDurationPeriod, unit, registerValue);
		}

		public static decimal CalculateFlowDv3600_900000(WaterMeterPulseTypes pulseType, int averageDurationPeriod, Units unit, decimal registerValue)
		{
			return CalculateFlowDv3600_900000(WaterMeterPulse.GetPulseWeightLiters(pulseType), averageDurationPeriod, unit, registerValue);
		}

		public static decimal CalculateRegisterValueDt0_3600(WaterMeterPulseTypes pulseType, int averageDurationPeriod, Units unit, decimal value)
		{
			return CalculateRegisterValueDt0_3600(WaterMeterPulse.GetPulseWeightLiters(pulseType), averageDurationPeriod, unit, value);
		}

		public static decimal CalculateRegisterValueDv3600_900000(WaterMeterPulseTypes pulseType, int averageDurationPeriod, Units unit, decimal value)
		{
			return CalculateRegisterValueDv3600_900000(WaterMeterPulse.GetPulseWeightLiters(pulseType), averageDurationPeriod, unit, value);
		}
	}
}
