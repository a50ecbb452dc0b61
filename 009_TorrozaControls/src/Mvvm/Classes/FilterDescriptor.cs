/*
 * Describes one filter condition as a property name, an operator, a raw value and a value kind,
 * and converts them into pieces of a text query expression. The operator becomes either a
 * comparison symbol or a method name. The typed getters turn the boxed Value into the type named
 * by FilterType and give null when it does not match.
 */
using System;
using AT.Models.Devices;
using AT.Models.Events;
using Torroza.Models.Reads;
using Torroza.Models.Routes;

namespace Torroza.Controls.Mvvm.Classes
{
    public class FilterDescriptor
    {
        public string PropertyName { get; set; }
        public FilterType FilterType { get; set; }
        public FilterOperator Operator { get; set; }
        public object Value { get; set; }

        public FilterDescriptor()
        {

        }

        public FilterDescriptor(string propertyName, FilterOperator filterOperator, object filterValue, FilterType filterType) : this()
        {
            PropertyName = propertyName;
            Operator = filterOperator;
            Value = filterValue;
            FilterType = filterType;
        }

        public string GetSqlOperator()
        {
            // StartsWith, EndsWith and Contains come back as their own names, e.g. "Contains", to
            // be called as methods in the query text; the other operators map to symbols, and any
            // unlisted operator throws NotImplementedException.
            switch (Operator)
            {
                case FilterOperator.StartsWith:
                case FilterOperator.EndsWith:
                case FilterOperator.Contains:
                    return Operator.ToString();
                case FilterOperator.IsEqualTo:
                    return "=";
                case FilterOperator.IsNotEqualTo:
                    return "!=";
                case FilterOperator.IsLessThan:
                    return "<";
                case FilterOperator.IsLessThanOrEqualTo:
                    return "<=";
                case FilterOperator.IsGreaterThan:
                    return ">";
                case FilterOperator.IsGreaterThanOrEqualTo:
                    return ">=";
                default:
                    throw new NotImplementedException();
            }
        }

        public long? GetLongValue()
        {
            // The as cast only succeeds for a boxed long, so a boxed int such as 5 yields null
            // rather than 5L.
            return Value as long?;
        }

        public int? GetIntValue()
        {
            int result;
            // Parses the text form, so both "42" and a boxed 42L give 42; a null Value throws here
            // instead of returning null.
            if (int.TryParse(Value.ToString(), out result))
            {
                return result;
            }
            return null;
        }

        public string GetStringValue()
        {
            return Value.ToString();
        }

        public DateTime? GetDateTimeValue()
        {
            return Value as DateTime?;
        }

        public bool? GetBooleanValue()
        {
            return Value as bool?;
        }

        public LocationTypes? GetLocationTypeValue()
        {
            return Value as LocationTypes?;
        }

        public MeasuredValue GetMeasuredValueValue()
        {
            // Falls back to 0 instead of null, so a MeasuredValue filter always yields a non-null
            // value.
            return Value as MeasuredValue? ?? 0;
        }

        public AT.Models.Events.Types? GetAlarmTypeValue()
        {
            return Value as AT.Models.Events.Types?;
        }

        public AT.Models.Devices.Types? GetDeviceTypeValue()
        {
            return Value as AT.Models.Devices.Types?;
        }

        public ReadTypes? GetReadTypeValue()
        {
            return Value as ReadTypes?;
        }
    }
}
