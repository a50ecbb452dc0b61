/*
 * Holds the five periods decoded by the CfgPeriod register, each a multiple of ten, or 1 when the
 * device byte was zero. ToString labels them in seconds.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
	public class CfgPeriod
	{
		public uint NormalMode;

		public uint HourEconomicMode;

		public uint DaysOfWeekEconomicMode;

		public uint DaysOfMonthEconomicMode;

		public uint MonthsOfYearEconomicMode;

		public override string ToString()
		{
			return string.Format("normal mode: {0} s, economic mode:[hours: {1} s, days of week: {2} s, days of month: {3} s, months of year: {4} s]",
				NormalMode, HourEconomicMode, DaysOfWeekEconomicMode, DaysOfMonthEconomicMode, MonthsOfYearEconomicMode);
		}
	}
}
