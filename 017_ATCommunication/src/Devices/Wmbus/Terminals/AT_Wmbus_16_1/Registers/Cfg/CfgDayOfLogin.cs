/*
 * Maps the one-byte register 162 to a LogDay. Raw 0x01 means the last day of the month. Any other
 * raw value is the day plus one, so raw 5 decodes to DayOfMonth 4. Encoding writes 0x01 for
 * LastMonthDay and otherwise checks the day against 1..27 and writes day+1, so 27 is stored as 28.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
    public class CfgDayOfLogin : Register<LogDay>
    {
        /// <summary>
        /// A new instance is returned on each call, so callers cannot change a shared default.
        /// </summary>
        public LogDay DefaultValue
        {
            get { return new LogDay() {LastMonthDay = true}; }
        }

        public byte MaxValue
        {
            get { return 27; }
        }

        public byte MinValue
        {
            get { return 1; }
        }

        public override byte Length
        {
            get { return 1; }
            set { }
        }

        public override byte Number
        {
            get { return 162; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        protected override LogDay OnDecode(byte[] data)
        {
            if (data[0] == 0x01)
            {
                return new LogDay() {LastMonthDay = true};
            }

            // The byte cast wraps a raw 0 to DayOfMonth 255.
            return new LogDay() {DayOfMonth = (byte)(data[0] - 1)};
        }

        protected override byte[] OnEncode(LogDay value)
        {
            if (value.LastMonthDay)
            {
                return new byte[] {0x01};
            }

            // This range check runs only when LastMonthDay is false. The flag takes priority over
            // any DayOfMonth value.
            if (value.DayOfMonth < MinValue || value.DayOfMonth > MaxValue)
            {
                throw new ArgumentOutOfRangeException("value",
                                                      string.Format("value must be in range <{0}, {1}>", MinValue,
                                                                    MaxValue));
            }

            return new byte[] {(byte) (value.DayOfMonth + 1)};
        }
    }
}
