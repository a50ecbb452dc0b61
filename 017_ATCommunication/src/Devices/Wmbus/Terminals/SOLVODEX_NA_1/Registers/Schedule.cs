/*
 * Describes a writable, variable-length schedule register that holds ten manufacturer-specific
 * bytes. The Data.Schedule object does the byte layout itself. ValidateOnEncode checks hours, days
 * of month, months and weekdays against the Min/Max properties below. OnEncode then hands the
 * bytes to the shared Parameter and returns what that parameter holds.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

using System;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    public class Schedule : WmbusRegister<Data.Schedule>
    {
        #region Overrides of RegisterBase<Terminal>

        public override bool IsEnergyProfile { get { return true; } }

        internal Schedule() { }

        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_VARIABLE_LENGTH; } }
        /// <summary>
        /// Ten bytes, sent as an LVAR binary-number field, so the payload from Data.Schedule.Encode
        /// is expected to fit this size.
        /// </summary>
        public override byte Length { get { return 10; } }
        public override byte Number { get { return 34; } }
        public override bool IsReadOnly { get { return false; } }

        internal override VariableLengthTypes? VariableLengthType
        {
            get
            {
                return VariableLengthTypes.LVAR_BINARY_NUMBER_0_15;
            }
        }

        #endregion

        /// <summary>
        /// These bounds are what ValidateOnEncode checks against: hours run from 0 to 23, while
        /// days of month and months start at 1.
        /// </summary>
        public byte MinHour { get { return 0; } }
        public byte MaxHour { get { return 23; } }
        public byte MinDayOfMonth { get { return 1; } }
        public byte MaxDayOfMonth { get { return 31; } }
        public byte MinMonth { get { return 1; } }
        public byte MaxMonth { get { return 12; } }

        #region Overrides of Register

        public override bool CanBeSaved { get { return true; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }

        #endregion

        #region Overrides of RegisterBase<Terminal,Schedule>

        protected override void ValidateOnEncode(Data.Schedule value)
        {
            ValidationUtils.ThrowIfIsOutOfRange(MinHour, MaxHour, value.Hours);
            ValidationUtils.ThrowIfIsOutOfRange(MinDayOfMonth, MaxDayOfMonth, value.DaysOfMonth);
            ValidationUtils.ThrowIfIsOutOfRange(MinMonth, MaxMonth, value.Months);
            // Weekdays use the .NET DayOfWeek range, Sunday (0) through Saturday (6).
            ValidationUtils.ThrowIfIsOutOfRange(DayOfWeek.Sunday, DayOfWeek.Saturday, value.DaysOfWeek);
        }

        /// <summary>
        /// The parameter's DataValue must already be a byte array; Data.Schedule.Decode does the
        /// field layout.
        /// </summary>
        public override Data.Schedule OnDecode(Parameter parameter)
        {
            var rawValue = (byte[])parameter.DataValue;
            var value = new Data.Schedule();
            value.Decode(rawValue);

            return value;
        }

        /// <summary>
        /// Parameter.Encode must run before DataValue is read, because the returned bytes are the
        /// ones stored in the register's Parameter, not the raw array.
        /// </summary>
        protected override byte[] OnEncode(Data.Schedule value)
        {
            var encoded = value.Encode();
            Parameter.Encode(encoded);
            return (byte[])Parameter.DataValue;
        }
        #endregion
    }
}
