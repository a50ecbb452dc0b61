/*
 * Holds a date-time with its day of week; the DateTime constructor derives the day from the date,
 * while the empty constructor leaves both to be set.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Models
{
	public class Clock
	{
		public Clock()
		{ }

		public Clock(DateTime dateAndTime)
		{
			DateAndTime = dateAndTime;
			DayOfWeek = dateAndTime.DayOfWeek;		
		}

		public DateTime DateAndTime { get; set; }
		public DayOfWeek DayOfWeek { get; set; }
	}
}
