/*
 * Stores two battery-voltage thresholds as one-byte registers, where register = 313.3 / volts, so
 * a higher voltage gives a smaller register. Setters round to the register at once, so 2.4 V
 * becomes 131 and reads back as 2.39 V. The 2.0-3.0 V range is checked in Encode, not in the
 * setters.
 */
using System;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Models.Thresholds
{
	public class LowBatteryVoltageThreshold
	{
		private byte _threashold1;
		private byte _threashold2;		
		public LowBatteryVoltageThreshold()
		{
			// Register 125 reads as about 2.51 V.
			_threashold1 = 125;
			_threashold2 = 125;
		}

		public decimal ThreasholdVoltage1
		{
			get
			{
				return CalculateVoltage(_threashold1);
			}
			set
			{
				_threashold1 = CalculateRegister(value);
			}
		}

		public decimal ThreasholdVoltage2
		{
			get
			{
				return CalculateVoltage(_threashold2);
			}
			set
			{
				_threashold2 = CalculateRegister(value);
			}
		}

		public decimal MaxVoltage
		{
			get { return 3.0m; }
		}

		public decimal MinVoltage
		{
			get { return 2.0m; }
		}

		internal byte[] Encode()
		{
			// Because the scale is inverted, the allowed registers run from 104 (3.0 V) to 157
			// (2.0 V), hence the reversed comparisons.
			if (_threashold1 > CalculateRegister(MinVoltage) || _threashold1 < CalculateRegister(MaxVoltage))
			{
				throw new ArgumentOutOfRangeException("value", string.Format("ThreasholdVoltage1 must be in range <{0}, {1}>", MinVoltage, MaxVoltage));				
			}
			if (_threashold2 > CalculateRegister(MinVoltage) || _threashold2 < CalculateRegister(MaxVoltage))
			{
				throw new ArgumentOutOfRangeException("value", string.Format("ThreasholdVoltage2 must be in range <{0}, {1}>", MinVoltage, MaxVoltage));				
			}

			if (_threashold1 == 0 || _threashold2 == 0)
				throw new Exception("Wartości progów muszą być większe niż 0");

			return new[] {_threashold1, _threashold2};
		}

		internal void Decode(byte[] encodedData)
		{
			// Bytes are taken as-is; a zero register makes the voltage getters throw
			// DivideByZeroException.
			_threashold1 = encodedData[0];
			_threashold2 = encodedData[1];
		}

		public byte CalculateRegister(decimal voltage)
		{
			return (byte)(313.3m / voltage).Round(0);
		}

		public decimal CalculateVoltage(byte value)
		{
			return (313.3m / value).Round(2);
		}

		public override string ToString()
		{
			return string.Format("V1: {0:F3} V V2: {1:F3} V", ThreasholdVoltage1, ThreasholdVoltage2);
		}
	}
}
