/*
 * Holds an optional decoded date-time and a flag marking an empty value.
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
