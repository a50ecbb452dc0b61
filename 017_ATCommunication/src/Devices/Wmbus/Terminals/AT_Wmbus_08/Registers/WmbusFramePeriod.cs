/*
 * Writable two-byte register 16 holding a frame period counted in quarter seconds, limited to
 * 1..16383 seconds with a 60-second default.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class WmbusFramePeriod : Register<TimeSpan>
    {

        public TimeSpan MaxValue
        {
            get { return TimeSpan.FromSeconds(16383); }
        }

        public TimeSpan MinValue
        {
            get { return TimeSpan.FromSeconds(1); }
        }

        public TimeSpan DefaultValue { get { return TimeSpan.FromSeconds(60); } }

        public override byte Length
        {
            get
            {
                return 2;
            }
            set
            {
            }
        }

        public override byte Number
        {
            get
            {
                return 16;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        protected override TimeSpan OnDecode(byte[] data)
        {
            // Example: raw 240 gives 60 seconds. The 16383-second limit corresponds to 65532,
            // which still fits in a ushort.
            return TimeSpan.FromSeconds((ushort)data.ToUInt16(0, true) / 4.0);
        }

        protected override byte[] OnEncode(TimeSpan value)
        {
            if (value < MinValue || value > MaxValue)
            {
                throw new ArgumentOutOfRangeException("value",
                    string.Format("value must be in range <{0}, {1}>", MinValue, MaxValue));
            }
            // The double-to-ushort cast drops fractions, so 1.3 s becomes 5 quarter steps and
            // reads back as 1.25 s.
            return ((ushort)(value.TotalSeconds * 4)).GetBytes(true);
        }
    }
}
