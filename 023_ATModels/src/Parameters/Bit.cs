/*
 * Holds a boolean reading. The string constructors parse the text through StringToValue in the
 * base initializer, which runs before the constructor body, so bad or null text fails there as
 * ArgumentException.
 */
using System;
using AT.Models.Reads;

namespace AT.Models.Parameters
{
    public class Bit : ParameterBase
    {
        public Bit(Types type, bool value, string devicePath, byte? tariff)
            : base(type, value, ValueTypes.Bit, null, devicePath, null, tariff,null,null)
        {

        }

        public Bit(Types type, string value, string devicePath, byte? tariff)
            : base(type, StringToValue(value), ValueTypes.Bit, null, devicePath, null, tariff,null,null)
        {
            if (value == null)
                throw new ArgumentNullException("value");
        }

        public Bit(Types type, string value, string devicePath)
            : base(type, StringToValue(value), ValueTypes.Bit, null, devicePath, null, null, null, null)
        {
            if (value == null)
                throw new ArgumentNullException("value");
        }

        public Bit(Types type, bool value, string devicePath)
            : base(type, value, ValueTypes.Bit, null, devicePath, null, null, null, null)
        {
        }

        #region base override
        public override string ValueToString()
        {
            return Value.ToString();
        }
        #endregion

        /// <summary>
        /// If the public base setter stored an object that is not a boolean, this reads as false
        /// rather than throwing.
        /// </summary>
        public new bool Value
        {
            get
            {
                var value = base.Value as bool?;
                return value.HasValue && value.Value;
            }
        }

        #region Static
        /// <summary>
        /// Boolean.Parse accepts "true" or "false" in any case with surrounding whitespace, so the
        /// "True"/"False" from ValueToString parses back, while "1" or "yes" fail. Every failure,
        /// including null, is rethrown as ArgumentException with the original exception as the
        /// inner one.
        /// </summary>
        public static bool StringToValue(string strValue)
        {
            try
            {
                return Boolean.Parse(strValue);
            }
            catch (Exception ex)
            {
                throw new ArgumentException("Can`t convert Value to bool", ex);
            }
        }

        #endregion
    }
}
