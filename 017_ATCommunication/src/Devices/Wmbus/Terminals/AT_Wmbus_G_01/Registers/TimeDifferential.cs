/*
 * Converts register 17, a signed time offset, using seconds, minutes and hours bytes; bit 7 of the
 * hours byte is set for non-negative values.
 */
using System;using AT.Communication.Registers;
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
    public class TimeDifferential : Register<TimeSpan>
    {
        public override byte Length
        {
            get { return 4; }
            set { }
        }

        public override byte Number
        {
            get { return 17; }
        }
        public override bool IsReadOnly
        {
            get { return  false; }
        }

        protected override TimeSpan OnDecode(byte[] data)
        {
            var isNegative = (data[2] & 0x80) == 0;
            var value = new TimeSpan(data[2] & 0x7F, data[1], data[0]);
            return isNegative ? -value : value;
        }

        protected override byte[] OnEncode(TimeSpan value)
        {
            // True only for negative spans, which leave bit 7 clear; for example minus 1:02:03
            // encodes as 3, 2, 1, 0.
            var isPositive = value < TimeSpan.Zero;
            var magnitude = value.Duration();
            return new byte[] { (byte)magnitude.Seconds, (byte)magnitude.Minutes, (byte)(magnitude.Hours | (isPositive ? 0 : 0x80)), 0 };
        }
    }
}
