/*
 * Maps a ten-byte manufacturer-specific register onto five setting modes: first, second, days of
 * week, days of month and months. Each mode takes two consecutive bytes, at offsets 0, 2, 4, 6 and
 * 8. DecodeSettingMode and EncodeSettingMode pack each mode's three counts into those two bytes.
 * ValidateOnEncode checks every count of every mode against the Min and Max modes, which are the
 * same for all five slots.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

using System;
using Parameter = AT.Communication.Protocols.Wmbus.Parameters.Parameter;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    public class TransmissionSettings : WmbusRegister<Data.TransmissionSettings>
    {
        #region Overrides of RegisterBase<Terminal,TransmissionSettings>

        public override bool IsEnergyProfile { get { return true; } }

        /// <summary>
        /// Upper and lower bounds for one mode. Count1 uses the Count1Enum limits, and Count2 and
        /// Count3 use the Count23Enum limits.
        /// </summary>
        private SettingMode Max
        {
            get { return new SettingMode(Count1Enum._31DivisionOn32Parts, Count23Enum._31AccNrAnd1SndNr, Count23Enum._15AccNrAnd1SndNr); }
        }
        private SettingMode Min
        {
            get { return new SettingMode(Count1Enum._0NoDivision, Count23Enum.OnlySndNr, Count23Enum.OnlySndNr); }
        }

        /// <summary>
        /// A new object is built on each access, so callers can change the returned instance
        /// without touching later bounds.
        /// </summary>
        public Data.TransmissionSettings MaxValue
        {
            get
            {
                return new Data.TransmissionSettings
                {
                    FirstMode = Max,
                    SecondMode = Max,
                    DaysOfWeekMode = Max,
                    DaysOfMonthMode = Max,
                    MonthsMode = Max
                };
            }
        }
        public Data.TransmissionSettings MinValue
        {
            get
            {
                return new Data.TransmissionSettings
                {
                    FirstMode = Min,
                    SecondMode = Min,
                    DaysOfWeekMode = Min,
                    DaysOfMonthMode = Min,
                    MonthsMode = Min
                };
            }
        }

        /// <summary>
        /// The three counts are checked in order, so the first count out of range is the one that
        /// throws.
        /// </summary>
        private void ThrowIfIsOutOfRange(SettingMode min, SettingMode max, SettingMode value)
        {
            ValidationUtils.ThrowIfIsOutOfRange(min.Count1, max.Count1, value.Count1);
            ValidationUtils.ThrowIfIsOutOfRange(min.Count2, max.Count2, value.Count2);
            ValidationUtils.ThrowIfIsOutOfRange(min.Count3, max.Count3, value.Count3);
        }

        protected override void ValidateOnEncode(Data.TransmissionSettings value)
        {
            ThrowIfIsOutOfRange(MinValue.FirstMode, MaxValue.FirstMode, value.FirstMode);
            ThrowIfIsOutOfRange(MinValue.SecondMode, MaxValue.SecondMode, value.SecondMode);
            ThrowIfIsOutOfRange(MinValue.DaysOfWeekMode, MaxValue.DaysOfWeekMode, value.DaysOfWeekMode);
            ThrowIfIsOutOfRange(MinValue.DaysOfMonthMode, MaxValue.DaysOfMonthMode, value.DaysOfMonthMode);
            ThrowIfIsOutOfRange(MinValue.MonthsMode, MaxValue.MonthsMode, value.MonthsMode);
        }

        #endregion

        internal TransmissionSettings() { }

        #region Overrides of RegisterBuildInTypeBase<Terminal, TransmissionSettings, TransmissionSettings>

        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_VARIABLE_LENGTH; } }
        public override byte Length { get { return 10; } }
        public override byte Number { get { return 33; } }
        public override bool IsReadOnly { get { return false; } }

        internal override VariableLengthTypes? VariableLengthType
        {
            get { return VariableLengthTypes.LVAR_BINARY_NUMBER_0_15; }
        }

        #endregion

        #region Overrides of Register

        public override bool CanBeSaved { get { return true; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }

        #endregion

        #region Private methods

        /// <summary>
        /// The byte at index holds Count1 in bits 0 to 4 and the low two bits of Count3 in bits 6
        /// and 7. The next byte holds Count2 in bits 0 to 4 and the high two bits of Count3 in bits
        /// 6 and 7. Bit 5 of both bytes is ignored. Example: bytes 0xC0 and 0x80 give Count3 = 3 |
        /// 8 = 11.
        /// </summary>
        private SettingMode DecodeSettingMode(byte[] source, int index)
        {
            var two = source[index];
            var one = source[index + 1];

            var count1 = (Count1Enum)((byte)((two & 0x1f)));
            var count2 = (Count23Enum)((byte)((one & 0x1f)));
            var count3 = (Count23Enum)((byte)(((two & 0xc0) >> 6) | ((one & 0xc0) >> 4)));

            return new SettingMode(count1, count2, count3);
        }

        /// <summary>
        /// This is the inverse of DecodeSettingMode. Count3 is split so that bits 0 and 1 shift up
        /// by 6 and bits 2 and 3 shift up by 4; any Count3 bits above bit 3 are dropped. Example:
        /// Count3 = 11 sets 0xC0 in the first byte and 0x80 in the second.
        /// </summary>
        private void EncodeSettingMode(SettingMode value, byte[] destination, int index)
        {
            destination[index + 0] = (byte)(((byte)value.Count1 & 0x1f) | (((byte)value.Count3) & 0x3) << 6);
            destination[index + 1] = (byte)(((byte)value.Count2 & 0x1f) | ((byte)(value.Count3) & 0xc) << 4);
        }
        #endregion

        #region Overrides of RegisterBase<Terminal,TransmissionSettings>

        /// <summary>
        /// The DataValue array must hold at least ten bytes, because the last mode reads offsets 8
        /// and 9.
        /// </summary>
        public override Data.TransmissionSettings OnDecode(Parameter parameter)
        {
            var rawDelay = (byte[])parameter.DataValue;

            var value = new Data.TransmissionSettings
            {
                FirstMode = DecodeSettingMode(rawDelay, 0),
                SecondMode = DecodeSettingMode(rawDelay, 2),
                DaysOfWeekMode = DecodeSettingMode(rawDelay, 4),
                DaysOfMonthMode = DecodeSettingMode(rawDelay, 6),
                MonthsMode = DecodeSettingMode(rawDelay, 8),
            };

            return value;
        }

        /// <summary>
        /// The buffer size comes from Length (10), which exactly fits five two-byte modes. As in
        /// the other registers, the returned bytes come from Parameter after Encode.
        /// </summary>
        protected override byte[] OnEncode(Data.TransmissionSettings value)
        {
            var encoded = new byte[Length];

            EncodeSettingMode(value.FirstMode, encoded, 0);
            EncodeSettingMode(value.SecondMode, encoded, 2);
            EncodeSettingMode(value.DaysOfWeekMode, encoded, 4);
            EncodeSettingMode(value.DaysOfMonthMode, encoded, 6);
            EncodeSettingMode(value.MonthsMode, encoded, 8);

            Parameter.Encode(encoded);
            return (byte[])Parameter.DataValue;
        }

        #endregion
    }
}
