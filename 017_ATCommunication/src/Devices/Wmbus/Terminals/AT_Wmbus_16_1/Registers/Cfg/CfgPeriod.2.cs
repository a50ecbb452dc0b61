/*
 * Encodes and decodes the writable five-byte register 0xB0, which holds five periods stored one
 * byte each in steps of ten. Decoding multiplies each byte by ten. Encoding first checks that
 * every value is a multiple of ten, then divides it by ten.
 */
using AT.Communication.Registers;
using CfgPeriodData = AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data.CfgPeriod;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
	public class CfgPeriod : Register<CfgPeriodData>
	{
		/// <summary>
		/// These bounds match bytes 1 to 255 times ten.
		/// </summary>
		public CfgPeriodData MinValue
		{
			get
			{
				return new CfgPeriodData
				{
					NormalMode = 10,
					HourEconomicMode = 10,
					DaysOfWeekEconomicMode = 10,
					DaysOfMonthEconomicMode = 10,
					MonthsOfYearEconomicMode = 10
				};
			}
		}

		public CfgPeriodData MaxValue
		{
			get
			{
				return new CfgPeriodData
				{
					NormalMode = 2550,
					HourEconomicMode = 2550,
					DaysOfWeekEconomicMode = 2550,
					DaysOfMonthEconomicMode = 2550,
					MonthsOfYearEconomicMode = 2550
				};
			}
		}

		public override byte Length { get { return 5; } set { } }

		public override byte Number { get { return 0xB0; } }

		public override bool IsReadOnly { get { return false; } }
		
		/// <summary>
		/// Reads the first five bytes in field order, so data must hold at least five bytes.
		/// </summary>
		protected override CfgPeriodData OnDecode(byte[] data)
		{
			var value = new CfgPeriodData
			{
				NormalMode = CalculateValue(data[0]),
				HourEconomicMode = CalculateValue(data[1]),
				DaysOfWeekEconomicMode = CalculateValue(data[2]),
				DaysOfMonthEconomicMode = CalculateValue(data[3]),
				MonthsOfYearEconomicMode = CalculateValue(data[4])
			};
			return value;
		}

		private uint CalculateValue(byte registerValue)
		{
			// A byte of 6 gives 60, but a zero byte gives 1, not 0. A decoded 1 fails the
			// multiple-of-ten check if it is written back unchanged.
			return registerValue != 0 ? registerValue * 10u : 1u;
		}

		protected override byte[] OnEncode(CfgPeriodData value)
		{
			// All five fields are checked before any byte is built, so one bad value throws and
			// nothing is encoded. Example: 2550 passes and becomes byte 255.
			if (value.NormalMode % 10 != 0)
			{
				throw new System.Exception("NormalModeValue is incorrect");
			}
			if (value.HourEconomicMode % 10 != 0)
			{
				throw new System.Exception("HourEconomicModeValue is incorrect");
			}
			if (value.DaysOfWeekEconomicMode % 10 != 0)
			{
				throw new System.Exception("DaysOfWeekEconomicModeValue is incorrect");
			}
			if (value.DaysOfMonthEconomicMode % 10 != 0)
			{
				throw new System.Exception("DaysOfMonthEconomicModeValue is incorrect");
			}
			if (value.MonthsOfYearEconomicMode % 10 != 0)
			{
				throw new System.Exception("MonthsOfYearEconomicModeValue is incorrect");
			}
			var bytes = new[] { (byte)(value.NormalMode / 10),
				(byte)(value.HourEconomicMode / 10),
				(byte)(value.DaysOfWeekEconomicMode / 10),
				(byte)(value.DaysOfMonthEconomicMode / 10),
				(byte)(value.MonthsOfYearEconomicMode / 10)
			};
			return bytes;
		}
	}
}
