/*
 * Register 0x21 stores five SettingMode values (first, second, days of week, days of month,
 * months) in a 10-byte variable-length manufacturer-specific field. Each mode occupies one
 * even-offset byte (0, 2, 4, 6 and 8), and only its low five bits are kept, so every mode's Count1
 * is limited to 0 through 31. MinValue and MaxValue build settings with all five modes at those
 * limits, and ValidateOnEncode checks each mode's Count1 against them. OnEncode and OnDecode pack
 * and unpack the bytes, with the packed buffer passed through Parameter.Encode.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    public class TransmissionSettingsAsynchronus : WmbusRegister<Data.TransmissionSettingsAsynchronus>
    {
        #region Overrides of WmbusRegisterBase
        public override bool IsEnergyProfile
        {
            get { return true; }
        }
        #endregion

        #region Private properties
        /// <summary>
        /// Upper bound shared by all five modes. 31 is the largest value that fits in the five bits
        /// kept by the 0x1F mask in EncodeSettingMode and DecodeSettingMode.
        /// </summary>
        private SettingMode Max
        {
            get { return new SettingMode(31); }
        }

        private SettingMode Min
        {
            get { return new SettingMode(0); }
        }
        
        #endregion

        #region Public properties
        public Data.TransmissionSettingsAsynchronus MaxValue
        {
            get { return new Data.TransmissionSettingsAsynchronus { FirstMode = this.Max, SecondMode = this.Max, DaysOfWeekMode = this.Max, DaysOfMonthMode = this.Max, MonthsMode = this.Max }; }
        }

        public Data.TransmissionSettingsAsynchronus MinValue
        {
            get { return new Data.TransmissionSettingsAsynchronus { FirstMode = this.Min, SecondMode = this.Min, DaysOfWeekMode = this.Min, DaysOfMonthMode = this.Min, MonthsMode = this.Min }; }
        }
        #endregion

        /// <summary>
        /// Only Count1 of a SettingMode is compared against the bounds, matching the fact that
        /// Count1 is the only field written to the buffer.
        /// </summary>
        private void ThrowIfIsOutOfRange(SettingMode min, SettingMode max, SettingMode value)
        {
            ValidationUtils.ThrowIfIsOutOfRange(min.Count1, max.Count1, value.Count1);
        }

        /// <summary>
        /// Each mode is checked on its own, and the first one out of range stops validation. For
        /// example, FirstMode 5 passes while MonthsMode 32 is rejected.
        /// </summary>
        protected override void ValidateOnEncode(Data.TransmissionSettingsAsynchronus value)
        {
            ThrowIfIsOutOfRange(MinValue.FirstMode, MaxValue.FirstMode, value.FirstMode);
            ThrowIfIsOutOfRange(MinValue.SecondMode, MaxValue.SecondMode, value.SecondMode);
            ThrowIfIsOutOfRange(MinValue.DaysOfWeekMode, MaxValue.DaysOfWeekMode, value.DaysOfWeekMode);
            ThrowIfIsOutOfRange(MinValue.DaysOfMonthMode, MaxValue.DaysOfMonthMode, value.DaysOfMonthMode);
            ThrowIfIsOutOfRange(MinValue.MonthsMode, MaxValue.MonthsMode, value.MonthsMode);
        }

        #region Ctor
        internal TransmissionSettingsAsynchronus() { }
        #endregion

        #region Overrides of WmbusRegister<Data.TransmissionSettingsAsynchronus>
        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_VARIABLE_LENGTH; }
        }

        public override byte Length
        {
            get { return 10; }            
        }

        /// <summary>
        /// Номер регистра
        /// (dec)
        /// </summary>
        public override byte Number
        {
            get { return 0x21; }
        }

        /// <summary>
        /// Является ли регистр только для чтения
        /// </summary>
        public override bool IsReadOnly
        {
            get { return false; }
        }

        internal override VariableLengthTypes? VariableLengthType
        {
            get { return VariableLengthTypes.LVAR_BINARY_NUMBER_0_15; }
        }
        /// <summary>
        /// Можно ли сохранять значение регистра в конфигурацию
        /// </summary>
        public override bool CanBeSaved
        {
            get { return true; }
        }

        /// <summary>
        /// Можно ли прочитать данные регистра с устройства
        /// </summary>
        public override bool CanBeRead
        {
            get { return true; }
        }

        /// <summary>
        /// Можно ли сбросить значение в register
        /// </summary>
        public override bool CanBeReset
        {
            get { return false; }
        }

        private SettingMode DecodeSettingMode(byte[] source, int index)
        {
            // Bits above 0x1F are dropped, so a byte of 0xE3 decodes to Count1 3.
            return new SettingMode((byte)(source[index] & 0x1F));
        }

        private void EncodeSettingMode(SettingMode value, byte[] destination, int index)
        {
            // The mask keeps each field within five bits, so a Count1 of 33 would be written as 1;
            // this is why the range check against 31 matters before encoding.
            destination[index] = (byte)(value.Count1 & 0x1F);
        }

        /// <summary>
        /// Событие на декодирование значения
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override Data.TransmissionSettingsAsynchronus OnDecode(Parameter parameter)
        {
            var data = (byte[])parameter.DataValue;

            // Modes are read from the even offsets only; the odd bytes 1, 3, 5, 7 and 9 are not
            // examined.
            return new Data.TransmissionSettingsAsynchronus
                       {
                           FirstMode = DecodeSettingMode(data, 0),
                           SecondMode = DecodeSettingMode(data, 2),
                           DaysOfWeekMode = DecodeSettingMode(data, 4),
                           DaysOfMonthMode = DecodeSettingMode(data, 6),
                           MonthsMode = DecodeSettingMode(data, 8),
                       };
        }

        protected override byte[] OnEncode(Data.TransmissionSettingsAsynchronus value)
        {
            // The buffer is sized from Length (10 bytes), and its odd bytes stay zero. The packed
            // bytes go through Parameter.Encode, and the parameter's DataValue after that call is
            // what is returned.
            var buffer = new byte[Length];
            EncodeSettingMode(value.FirstMode, buffer, 0);
            EncodeSettingMode(value.SecondMode, buffer, 2);
            EncodeSettingMode(value.DaysOfWeekMode, buffer, 4);
            EncodeSettingMode(value.DaysOfMonthMode, buffer, 6);
            EncodeSettingMode(value.MonthsMode, buffer, 8);

            Parameter.Encode(buffer);

            return (byte[])Parameter.DataValue;
        }
        #endregion
    }
}
