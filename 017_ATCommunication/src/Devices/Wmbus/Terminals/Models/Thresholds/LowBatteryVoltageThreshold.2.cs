/*
 * Holds two battery-voltage thresholds as register bytes. Each voltage is converted by dividing
 * 313.3 by it, so a higher voltage gives a smaller register. The properties convert on every get
 * and set, and Decode loads the two bytes directly. Encode checks both registers against those of
 * the 2.0 V and 3.0 V limits before writing them.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Models.Thresholds
{
	using System;

	using Apt.Utils;
	using Apt.Utils.Conversion;

	public class LowBatteryVoltageThreshold
	{
		byte _threashold1;
		byte _threashold2;

		public LowBatteryVoltageThreshold()
		{
			// Register 125 reads back as 2.51 V, since 313.3 / 125 = 2.5064.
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
			get
			{
				return 3.0M;
			}
		}

		public decimal MinVoltage
		{
			get
			{
				return 2.0M;
			}
		}

		/// <summary>
		/// Range checks compare the stored byte with the bytes of the limits, since 3.0 V is stored
		/// as 104, which reads back as 3.01 V.
		/// </summary>
		internal byte[] Encode()
		{
			// The limits map to 157 for 2.0 V and 104 for 3.0 V, so valid registers lie between
			// 104 and 157.
			if (_threashold1 > CalculateRegister(MinVoltage) ||
				_threashold1 < CalculateRegister(MaxVoltage))
			{
				throw new ArgumentOutOfRangeException("value",
					String.Format("ThreasholdVoltage1 must be in range <{0}, {1}>",
					MinVoltage,
					MaxVoltage));
			}

			if (_threashold2 > CalculateRegister(MinVoltage) ||
				_threashold2 < CalculateRegister(MaxVoltage))
			{
				throw new ArgumentOutOfRangeException("value",
					String.Format("ThreasholdVoltage2 must be in range <{0}, {1}>",
					MinVoltage,
					MaxVoltage));
			}

			if (_threashold1 == 0 || _threashold2 == 0)
			{
				throw new Exception("Wartości progów muszą być większe niż 0");
			}

			var data = new byte[2];
			data[0] = _threashold1;
			data[1] = _threashold2;

			return data;
		}

		internal void Decode(byte[] encodedData)
		{
			_threashold1 = encodedData[0];
			_threashold2 = encodedData[1];
		}

		public byte CalculateRegister(decimal voltage)
		{
			// Rounds to whole register steps: 2.5 V gives 125.32 and is stored as 125.
			return (byte)MathExtensions.Round(313.3M / voltage, 0);
		}

		public decimal CalculateVoltage(byte value)
		{
			return MathExtensions.Round(313.3M / value, 2);
		}

		public override string ToString()
		{
			return String.Format(
				"V1: {0:F3} V V2: {1:F3} V",
				 ThreasholdVoltage1,
				 ThreasholdVoltage2);
		}
	}
}
