/*
 * Holds a TimeSpan reading. The string constructors parse through StringToValue in the base
 * initializer, which runs before the body. ValueToString writes the constant format, which
 * TimeSpan.Parse reads back.
 */
using System;
using AT.Models.Reads;

namespace AT.Models.Parameters
{
    public class Period : ParameterBase
    {
        public Period(Types type, TimeSpan value, string devicePath, byte? tariff)
            : base(type, value, ValueTypes.Period, null, devicePath, null, tariff, null,null)
        { }

        public Period(Types type, string value, string devicePath, byte? tariff)
            : base(type, StringToValue(value), ValueTypes.Period, null, devicePath, null, tariff, null,null)
        {
            if (value == null)
                throw new ArgumentNullException("value");
        }

        public Period(Types type, string value, string devicePath)
            : base(type, StringToValue(value), ValueTypes.Period, null, devicePath, null, null, null, null)
        {
            if (value == null)
                throw new ArgumentNullException("value");
        }

        public Period(Types type, TimeSpan value)
            : this(type, value, (string)null)
        { }

        public Period(Types type, TimeSpan value, string devicePath)
            : base(type, value, ValueTypes.Period, null, devicePath, null, null, null, null) { }

        #region base override
        public override string ValueToString()
        {
            // Gives "[-][d.]hh:mm:ss[.fffffff]"; for example, one day, two hours and three minutes
            // prints as "1.02:03:00".
            return Value.ToString();
        }
        #endregion
        public new TimeSpan Value
        {
            // Throws InvalidOperationException when the stored object is not a TimeSpan.
            get { return (TimeSpan)(base.Value as TimeSpan?); }
        }

        #region Static
        /// <summary>
        /// No format provider is given, so the current culture decides the fraction separator.
        /// "1.02:03:00" reads as one day, two hours and three minutes, and "10" reads as ten days.
        /// Every failure, including null, becomes ArgumentException.
        /// </summary>
        public static TimeSpan StringToValue(string strValue)
        {
            try
            {
                return TimeSpan.Parse(strValue);
            }
            catch (Exception ex)
            {
                throw new ArgumentException("Can`t convert Value to TimeSpan", ex);
            }
        }
        #endregion
    }
}
