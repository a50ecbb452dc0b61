/*
 * Writable 1-byte transmission period register (number 29) using the TransmissionClockPeriod enum.
 * Only the low four bits carry the period in both directions.
 */
using System;
using AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.Enums;
using AT.Communication.Registers;
using Apt.Utils;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class TransmissionClock : Register<TransmissionClockPeriod>
    {
        public override byte Number => 29;

        public override bool IsReadOnly => false;

        public override byte Length
        {
            get => 1;
            set { }
        }

        protected override TransmissionClockPeriod OnDecode(byte[] data)
        {
            if (data.Length < 1)
                throw new ArgumentOutOfRangeException(nameof(data));

            // The upper four bits are dropped, so for example 0x35 decodes as period value 0x05.
            return (TransmissionClockPeriod)(byte) (data[0] & 0x0F);
        }

        protected override byte[] OnEncode(TransmissionClockPeriod value)
        {
            // The mask keeps the upper four bits zero on every write.
            return new[] {(byte) ((byte)value & 0x0F)};
        }

        /// <summary>
        /// Only values from Period1Hour through PeriodLastDayOfMonth (0x00 to 0x0F) may be written.
        /// </summary>
        protected override void ValidateOnEncode(TransmissionClockPeriod value)
        {
            ValidationUtils.ThrowIfIsOutOfRange(TransmissionClockPeriod.Period1Hour,
                TransmissionClockPeriod.PeriodLastDayOfMonth, value);
        }
    }
}
