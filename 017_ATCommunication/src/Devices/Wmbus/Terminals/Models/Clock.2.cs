/*
 * Holds a date and time with its day of week, which the date constructor takes from the date
 * itself.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Models
{
	using System;

	public class Clock
	{
		public Clock()
		{
		}

		public Clock(DateTime dateAndTime)
		{
			DateAndTime = dateAndTime;
			DayOfWeek = dateAndTime.DayOfWeek;
		}

		public DateTime DateAndTime { get; set; }

		public DayOfWeek DayOfWeek { get; set; }
	}
}
