/*
 * Exposes writable register 41 as a signed 8-bit calibration value scaled by 0.122 per count and
 * shown with one decimal. Decode, encode and the Min/MaxValue limits share the same multiplier, so
 * a value that passes ValidateOnEncode always fits in an sbyte once encoded.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Parameters;
using System;
using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Models.Parameters;
using BaseTypes = AT.Models.Parameters.Types;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    public class FrequencyCalibrationApplication : WmbusRegisterDecimal
    {
        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_8_BIT_INTEGER; }
        }

        public override byte Number
        {
            get { return 41; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override bool CanBeSaved
        {
            get { return true; }
        }

        public override bool CanBeRead
        {
            get { return true; }
        }

        public override bool CanBeReset
        {
            get { return false; }
        }

        internal FrequencyCalibrationApplication()
        {
        }

        public override decimal MinValue
        {
            // -128 * 0.122 = -15.616, rounded to -15.6; the maximum is 127 * 0.122 = 15.494,
            // rounded to 15.5.
            get { return MathExtensions.Round(sbyte.MinValue * Multiplier, 1); }
        }

        public override decimal MaxValue
        {
            get { return MathExtensions.Round(sbyte.MaxValue * Multiplier, 1); }
        }

        private readonly static decimal Multiplier = 0.122m;

        public override decimal OnDecode(Parameter parameter)
        {
            // The byte is reinterpreted as signed, so 0xF6 reads as -10 and decodes to -1.22,
            // shown as -1.2.
            return MathExtensions.Round((sbyte)parameter.Data[0] * Multiplier, 1);
        }

        protected override void ValidateOnEncode(decimal value)
        {
            ValidationUtils.ThrowIfIsOutOfRange(MinValue, MaxValue, value);
        }

        protected override byte[] OnEncode(decimal value)
        {
            // Rounds first so the encoded count matches the shown value: 1.2 gives 1.2 / 0.122 =
            // 9.84, rounded to 10, which reads back as 1.2.
            value = MathExtensions.Round(value, 1);

            sbyte data = (sbyte)MathExtensions.Round(value / Multiplier, 0);

            // Stores the count in the register's Parameter and returns its bytes.
            Parameter.Encode(data);
            return Parameter.Data;
        }

        internal override bool HasInstantReadParameters { get { return true; } }

        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[]
            {
                new Numeric(BaseTypes.TimeStandardDeviation, Value, null, Units.HZ),
            };
        }
    }
}
