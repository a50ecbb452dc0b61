/*
 * Exposes read-only register 0x18 as a DateTime carried in four bytes as an unsigned 32-bit value,
 * converted by UnixTimestampToDateTime and DateTimeToUnixTimestamp.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Tcp.APT_VERTI_2.Registers
{
    public class NextAutoRebootDate : Register<DateTime>
    {
        #region Overrides of Register<DateTime>

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override byte Length
        {
            get { return 4; }
            set { }
        }

        public override byte Number
        {
            get { return 0x18; }
        }

        protected override DateTime OnDecode(byte[] data)
        {
            // Fewer than four bytes throws; extra bytes are ignored because only offsets 0 to 3
            // are read.
            if (data.Length < 4)
                throw new ArgumentOutOfRangeException("data");
            return data.ToUInt32(0, true).UnixTimestampToDateTime();
        }

        protected override byte[] OnEncode(DateTime value)
        {
            return value.DateTimeToUnixTimestamp().GetBytes(true);
        }

        #endregion
    }
}
