/*
 * Holds a decoded date and time, or an IsEmptyValue flag when the device sent none.
 */
using System;
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Data
{
	 public class DateTimeValue
	{
		public DateTime? DateAndTime;
		public bool IsEmptyValue;
	}
}
