/*
 * Holds a decimal reading with an optional SI prefix, unit, tariff and billing period. The
 * overloads differ only in which of these they pass; the others reach the base as null. String
 * input is parsed by StringToValue inside the base initializer, before the constructor body runs.
 * ValueToString writes with the same invariant culture, so the text parses back.
 */
using System;
using AT.Models.Reads;
using System.Globalization;

namespace AT.Models.Parameters
{
    public class Numeric : ParameterBase
    {
        public Numeric(Types type, decimal value, SiPrefixes? siPrefix, Units unit)
            : this(type, value, siPrefix, unit, null)
        { }

        public Numeric(Types type, decimal value, SiPrefixes? siPrefix, Units unit, string devicePath)
            : base(type, value, ValueTypes.Numeric, unit, devicePath, null, null, siPrefix, null)
        { }

        public Numeric(Types type, decimal value, SiPrefixes? siPrefix, Units unit, string devicePath, byte? tariff)
            : base(type, value, ValueTypes.Numeric, unit, devicePath, null, tariff, siPrefix, null)
        { }

        public Numeric(Types type, decimal value, SiPrefixes? siPrefix, Units unit, string devicePath, byte? tariff, BillingPeriodType billingPeriodType)
            : base(type, value, ValueTypes.Numeric, unit, devicePath, null, tariff, siPrefix, billingPeriodType)
        {

        }

        public Numeric(Types type, decimal value, string devicePath, byte? tariff)
            : base(type, value, ValueTypes.Numeric, null, devicePath, null, tariff, null, null)
        { }

        public Numeric(Types type, string value, string devicePath, byte? tariff)
            : base(type, StringToValue(value), ValueTypes.Numeric, null, devicePath, null, tariff, null, null)
        {
            if (value == null)
                throw new ArgumentNullException("value");
        }
        public Numeric(Types type, string value, string devicePath)
            : base(type, StringToValue(value), ValueTypes.Numeric, null, devicePath, null, null, null, null)
        {
            if (value == null)
                throw new ArgumentNullException("value");
        }
        
        public Numeric(Types type, decimal value, Units? unit = null, string format = null)
            : base(type, value, ValueTypes.Numeric, unit, format, null, null, null, null) { }

        public Numeric(Types type, decimal value, string devicePath)
            : base(type, value, ValueTypes.Numeric, null, devicePath, null, null, null, null) { }

        public Numeric(Types type, decimal value, string devicePath, BillingPeriodType billingPeriodType)
            : base(type, value, ValueTypes.Numeric, null, devicePath, null, null, null, billingPeriodType) { }
        #region base override
        public override string ValueToString()
        {
            // Decimal keeps its scale, so 1234.50 prints as "1234.50", not "1234.5".
            return Value.ToString(CultureInfo.InvariantCulture);
        }
        #endregion

        public new decimal Value
        {
            // The cast throws InvalidOperationException when the stored object is not a decimal,
            // for example after the public base setter replaced it.
            get { return (decimal)(base.Value as decimal?); }
        }

        #region Static
        /// <summary>
        /// Uses NumberStyles.Number, which accepts leading and trailing whitespace, a sign, ","
        /// group separators and a "." decimal point, so " -1,234.5 " gives -1234.5. Exponents such
        /// as "1e3" and currency symbols fail. Every failure, including null, becomes
        /// ArgumentException wrapping the original.
        /// </summary>
        public static decimal StringToValue(string strValue)
        {
            try
            {
                return Decimal.Parse(strValue, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw new ArgumentException("Can`t convert Value to decimal", ex);
            }
        }

        #endregion
    }
}
