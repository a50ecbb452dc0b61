/*
 * Holds a timestamp reading. The class shares its name with System.DateTime, so the framework type
 * is written fully qualified throughout. Text is parsed by StringToValue in the base initializer,
 * before the constructor body runs, and ValueToString writes with the same invariant culture, so
 * its output parses back. Only the overloads taking BillingPeriodType set the billing period; all
 * others leave it null.
 */
using System;
using AT.Models.Reads;
using System.Globalization;

namespace AT.Models.Parameters
{
    public class DateTime : ParameterBase
    {
        public DateTime(Types type, System.DateTime value, string devicePath, byte? tariff)
            : base(type, value, ValueTypes.DateTime, null, devicePath, null, tariff, null, null)
        { }

        public DateTime(Types type, System.DateTime value, string devicePath, byte? tariff, BillingPeriodType billingPeriodType)
            : base(type, value, ValueTypes.DateTime, null, devicePath, null, tariff, null, billingPeriodType)
        { }

        public DateTime(Types type, string value, string devicePath, byte? tariff)
            : base(type, StringToValue(value), ValueTypes.DateTime, null, devicePath, null, tariff, null, null)
        {
            if (value == null)
                throw new ArgumentNullException("value");
        }

        public DateTime(Types type, string value, string devicePath, byte? tariff, BillingPeriodType billingPeriodType)
            : base(type, StringToValue(value), ValueTypes.DateTime, null, devicePath, null, tariff, null, billingPeriodType)
        {
            if (value == null)
                throw new ArgumentNullException("value");
        }

        public DateTime(Types type, string value, string devicePath)
            : base(type, StringToValue(value), ValueTypes.DateTime, null, devicePath, null, null, null, null)
        {
            if (value == null)
                throw new ArgumentNullException("value");
        }

        public DateTime(Types type, System.DateTime value)
            : this(type, value, (string)null)
        { }

        public DateTime(Types type, System.DateTime value, string devicePath)
            : base(type, value, ValueTypes.DateTime, null, devicePath, null, null, null, null) { }

        #region base override
        /// <summary>
        /// The invariant general format gives "MM/dd/yyyy HH:mm:ss", so fractional seconds and the
        /// Kind are not kept in the text.
        /// </summary>
        public override string ValueToString()
        {
            return Value.ToString(CultureInfo.InvariantCulture);
        }
        #endregion

        public new System.DateTime Value
        {
            // Throws InvalidOperationException if the stored object is not a System.DateTime,
            // because the failed cast leaves a null nullable.
            get { return (base.Value as System.DateTime?).Value; }
        }

        #region Static
        /// <summary>
        /// Parsing ignores the machine culture, so a month-first string means the same on every
        /// host. Every failure, including null, becomes ArgumentException.
        /// </summary>
        public static System.DateTime StringToValue(string strValue)
        {
            try
            {
                return System.DateTime.Parse(strValue, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw new ArgumentException("Can`t convert Value to datetime", ex);
            }
        }

        #endregion
    }
}
