/*
 * Carries the fields shared by every parameter kind and is the only place they are assigned.
 * Subclasses choose the ValueType, store a boxed typed value, and expose it through their own
 * hiding Value property. Finder queries instances through Type, Tariff, DevicePath and
 * BillingPeriodType.
 */
using System;
using AT.Models.Events;
using AT.Models.Reads;

namespace AT.Models.Parameters
{
    public abstract class ParameterBase : IParameter, IDisposable
    {
        /// <summary>
        /// No constructor sets Index, so it stays 0 until something assigns it.
        /// </summary>
        public byte Index { get; set; }
        public Types Type { get; set; }
        public object Value { get; set; }
        public ValueTypes ValueType { get; set; }
        public Units? Unit { get; set; }
        public string DevicePath { get; set; }
        public Events.Types? AlarmType { get; set; }
        public byte? Tariff { get; set; }
        public SiPrefixes? Prefix { get; set; }
        public BillingPeriodType? BillingPeriodType { get; set; }

        protected ParameterBase(Types type, object value, ValueTypes valueType, Units? unit, string devicePath, Events.Types? alarmType, byte? tariff, SiPrefixes? prefix, BillingPeriodType? billingPeriodType)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            Type = type;
            Value = value;
            ValueType = valueType;
            Unit = unit;
            DevicePath = devicePath;
            AlarmType = alarmType;
            Tariff = tariff;
            Prefix = prefix;
            BillingPeriodType = billingPeriodType;
        }

        #region base overriden

        public abstract string ValueToString();
        /// <summary>
        /// A null Prefix, Unit, DevicePath, Tariff or BillingPeriodType prints as empty text. Value
        /// is printed raw, not through ValueToString, so dates follow the current culture.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Type :{0}, ValueType: {1}, Prefix: {2}, Unit: {3}, DevicePath: {4}, Tariff: {5}, Value: {6}, BillingPeriod: {7}", Type, ValueType, Prefix, Unit, DevicePath, Tariff, Value, BillingPeriodType);
        }

        public void Dispose()
        {

        }

        #endregion
    }
}
