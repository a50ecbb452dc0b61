/*
 * One-byte writable register at 0x1E holding the measuring clock transmission period as a 4-bit
 * enum value in the low nibble.
 */
using System;
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    /// <summary>
    ///     Measuring clock. Transmission period
    /// </summary>
    public class MeasuringClock : Register<MeasuringClockPeriod>
    {
        #region Overrides

        public override byte Number => 0x1E;

        public override bool IsReadOnly => false;

        public override byte Length
        {
            get { return 1; }
            // The length is fixed at one byte, so assigned values are dropped.
            set { }
        }

        protected override MeasuringClockPeriod OnDecode(byte[] data)
        {
            if (data.Length < 1)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            // The high nibble is masked off, so a raw byte 0x3A decodes as period 0x0A.
            return (MeasuringClockPeriod) (byte) (data[0] & 0x0F);
        }

        protected override byte[] OnEncode(MeasuringClockPeriod value)
        {
            // Masking keeps the upper four bits of the sent byte at zero.
            return new[] { (byte) ((byte) value & 0x0F) };
        }

        protected override void ValidateOnEncode(MeasuringClockPeriod value)
        {
            // Values outside 0 to 0x0F throw here before encoding.
            ValidationUtils.ThrowIfIsOutOfRange((MeasuringClockPeriod) 0, (MeasuringClockPeriod) 0x0F, value);
        }

        #endregion Overrides
    }
}
