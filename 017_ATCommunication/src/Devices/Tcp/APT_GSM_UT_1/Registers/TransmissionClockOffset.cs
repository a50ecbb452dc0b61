/*
 * Writable 3-byte transmission clock offset register (number 28). It converts between a TimeSpan
 * and its BCD form using the DateTimeExtension helpers in both directions.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class TransmissionClockOffset : Register<TimeSpan>
    {
        public override byte Number => 28;

        public override bool IsReadOnly => false;

        public override byte Length
        {
            get => 3;
            set { }
        }

        protected override TimeSpan OnDecode(byte[] data)
        {
            return DateTimeExtension.BcdToTimeSpan(data, 0);
        }

        protected override byte[] OnEncode(TimeSpan value)
        {
            return value.TimeSpanToBcdBytes();
        }
    }

}
