/*
 * Writable 6-byte BCD device clock register (number 27). The device stores UTC: decoding tags the
 * BCD time as UTC and converts it to local time, and encoding converts to UTC first. The value is
 * also exposed as a DeviceDateTime parameter.
 */
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class Rtc : Register<DateTime>
    {
        public override byte Length
        {
            get { return 6; }
            set { }
        }

        public override byte Number
        {
            get { return 27; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        protected override DateTime OnDecode(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            // SpecifyKind is needed before ToLocalTime. Otherwise the decoded time's kind would
            // not mark it as UTC, and the conversion would not be applied as a UTC-to-local shift.
            return DateTime.SpecifyKind(DateTimeExtension.BcdToDateTime(data, 0), DateTimeKind.Utc).ToLocalTime();
        }

        protected override byte[] OnEncode(DateTime value)
        {
            return value.ToUniversalTime().DateTimeToBcdBytes();
        }

        public override Models.Parameters.ParameterBase[] GetParameters()
        {
            // Wraps the current Value in a single DeviceDateTime parameter. It is flagged below as
            // readable on an instant read.
            return new Models.Parameters.ParameterBase[] { new Models.Parameters.DateTime(Models.Parameters.Types.DeviceDateTime, Value, null) };
        }

        internal override bool HasInstantReadParameters => true;
    }
}
