/*
 * Holds a day of month or a last-day-of-month flag; ToString shows the flag whenever it is set.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Models
{
	public class LogDay
	{
		public byte? DayOfMonth { get; set; }

		public bool LastMonthDay { get; set; }

		public override string ToString()
		{
			return string.Format("day: {0}", LastMonthDay ? "last day of month" : DayOfMonth.ToString());
		}
	}
}
