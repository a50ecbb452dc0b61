/*
 * Describes the time step between consecutive profile entries: a unit, an optional count of that
 * unit, and an optional column number used when there is no time step. AddSpaceIntervals moves a
 * timestamp by a number of steps, and ToString renders the step for display.
 */
using System;

namespace AT.Communication.Protocols.Wmbus.Parameters.Data.Profile
{
    public class SpacingValue
    {
        public SpacingValue(SpacingUnits spacingUnit,
            byte? valueByte,
            byte? columnNumber)
        {
            SpacingUnit = spacingUnit;
            ValueByte = valueByte;
            ColumnNumber = columnNumber;
        }

        public byte? ColumnNumber { get; set; }

        public byte? ValueByte { get; set; }

        public SpacingUnits SpacingUnit { get; set; }

        /// <summary>
        /// Returns dateTime shifted by count steps; a negative count goes back. For units from
        /// seconds to days the shift is ValueByte times count, and a null ValueByte converts to 0,
        /// which leaves the time unchanged. NoTime has no step and throws.
        /// </summary>
        public DateTime AddSpaceIntervals(DateTime dateTime, int count)
        {
            switch (SpacingUnit)
            {
                case SpacingUnits.NoTime:
                    throw new NotSupportedException();
                case SpacingUnits.Seconds:
                    return dateTime.AddSeconds(Convert.ToDouble(ValueByte) * count);
                case SpacingUnits.Minutes:
                    return dateTime.AddMinutes(Convert.ToDouble(ValueByte) * count);
                case SpacingUnits.Hours:
                    return dateTime.AddHours(Convert.ToDouble(ValueByte) * count);
                case SpacingUnits.Days:
                    return dateTime.AddDays(Convert.ToDouble(ValueByte) * count);
                case SpacingUnits.HalfMonth:
                    // A half month is half the length of the month that starts at dateTime; e.g.
                    // from 1 February in a non-leap year, 28 days / 2 gives 14 days per step.
                    var halfMonth = (dateTime.AddMonths(1) - dateTime).TotalSeconds / 2.0;
                    return dateTime.AddSeconds(halfMonth * count);
                case SpacingUnits.Month:
                    // Month steps keep end-of-month dates at month end: move to the next day, add
                    // the months, then step back. E.g. 31 January becomes 1 February, then 1
                    // March, then 28 or 29 February.
                    var oneMonthFirstDay = dateTime.AddDays(1);
                    oneMonthFirstDay = oneMonthFirstDay.AddMonths(count);
                    return oneMonthFirstDay.AddDays(-1);
                case SpacingUnits.ThreeMonths:
                    var threeMonthsFirstDay = dateTime.AddDays(1);
                    threeMonthsFirstDay = threeMonthsFirstDay.AddMonths(3 * count);
                    return threeMonthsFirstDay.AddDays(-1);
                case SpacingUnits.SixMonths:
                    var sixMonthsFirstDay = dateTime.AddDays(1);
                    sixMonthsFirstDay = sixMonthsFirstDay.AddMonths(6 * count);
                    return sixMonthsFirstDay.AddDays(-1);
                default:
                    // An unknown unit throws IndexOutOfRangeException rather than
                    // ArgumentOutOfRangeException.
                    throw new IndexOutOfRangeException("SpacingUnit");
            }
        }

        /// <summary>
        /// The calendar units show a fixed month count and ignore ValueByte; NoTime shows the raw
        /// value and the column number.
        /// </summary>
        public override string ToString()
        {
            switch (SpacingUnit)
            {
                case SpacingUnits.NoTime:
                    return string.Format("{0} value: {1} column: {2}", SpacingUnit, ValueByte, ColumnNumber);
                case SpacingUnits.Seconds:
                case SpacingUnits.Minutes:
                case SpacingUnits.Hours:
                case SpacingUnits.Days:
                    return string.Format("{0} {1}", ValueByte, SpacingUnit);
                case SpacingUnits.HalfMonth:
                    return string.Format("0.5 Month");
                case SpacingUnits.Month:
                    return string.Format("{0} Month", 1);
                case SpacingUnits.ThreeMonths:
                    return string.Format("{0} Months", 3);
                case SpacingUnits.SixMonths:
                    return string.Format("{0} Months", 6);
                default:
                    return string.Empty;
            }
        }
    }
}
