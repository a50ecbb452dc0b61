namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
    using System;

    using AT.Communication.Devices.Wmbus.Terminals.Models;
    using AT.Models.Parameters;
    using AT.Communication.Registers;

    /// <summary>
    /// Day of login register.
    /// </summary>
    public class CfgDayOfLogin : Register<LogDay>
    {
        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <value>
        /// The default value.
        /// </value>
        public LogDay DefaultValue
        {
            get
            {
                // The default is the last day of the month rather than a fixed day.
                var result = new LogDay
                {
                    LastMonthDay = true,
                };

                return result;
            }
        }

        /// <summary>
        /// Gets the maximum value.
        /// </summary>
        /// <value>
        /// The maximum value.
        /// </value>
        public byte MaxValue
        {
            get
            {
                return 27;
            }
        }

        /// <summary>
        /// Gets the minimum value.
        /// </summary>
        /// <value>
        /// The minimum value.
        /// </value>
        public byte MinValue
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public override byte Length
        {
            get
            {
                return 1;
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets the register number.
        /// </summary>
        /// <value>
        /// The register number.
        /// </value>
        public override byte Number
        {
            get
            {
                return 0xA2;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Called when [decode].
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>decoded value</returns>
        protected override LogDay OnDecode(byte[] data)
        {
            if (data[0] == 1)
            {
                // Raw 1 is reserved for the last day of the month, so fixed days are stored
                // shifted up by one.
                return new LogDay { LastMonthDay = true };
            }

            // Raw 0 would give DayOfMonth 255, because the byte arithmetic wraps.
            var result = new LogDay { DayOfMonth = (byte)(data[0] - 1) };

            return result;
        }

        /// <summary>
        /// Called when [encode].
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// register value on data bytes
        /// </returns>
        protected override byte[] OnEncode(LogDay value)
        {
            if (value.LastMonthDay)
            {
                return new byte[] { 1 };
            }

            // A fixed day is limited to 1 to 27, which is raw 2 to 28, a day that exists in every
            // month.
            if (value.DayOfMonth < MinValue || value.DayOfMonth > MaxValue)
            {
                var message = string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    "value must be in range <{0}, {1}>",
                    MinValue,
                    MaxValue);

                throw new ArgumentOutOfRangeException("value", message);
            }

            var result = new byte[] { (byte)(value.DayOfMonth + 1) };

            return result;
        }
    }
}
