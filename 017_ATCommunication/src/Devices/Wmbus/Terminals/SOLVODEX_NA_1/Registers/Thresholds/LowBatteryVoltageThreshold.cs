/*
 * Maps two low-battery voltage thresholds, V1 and V2, onto the two bytes of a writable 16-bit
 * register. Each byte holds 313.3 divided by the voltage. On write, ValidateOnEncode checks that
 * both voltages lie from 2.0 to 3.0 V. OnEncode then turns each voltage into its byte, packs the
 * two bytes into a 16-bit value and passes it to Parameter. OnDecode reverses this by dividing
 * 313.3 by each byte and rounding to one decimal place.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Parameters.Data;
using Apt.Utils.Conversion;
using AT.Models.Parameters;
using Apt.Utils;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Thresholds
{

    public class LowBatteryVoltageThreshold : WmbusRegister<Data.LowBatteryVoltageThreshold>
    {
        #region Constructors

        internal LowBatteryVoltageThreshold()
        {
        }

        #endregion

        #region Overrides

        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_16_BIT_INTEGER; }
        }

        public override byte Number
        {
            get { return 0x5A; }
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

        /// <summary>
        /// Rejects either voltage outside its 2.0 to 3.0 V range before any byte is computed.
        /// </summary>
        protected override void ValidateOnEncode(Data.LowBatteryVoltageThreshold value)
        {
            ValidationUtils.ThrowIfIsOutOfRange(MinThresholdV1, MaxThresholdV1, value.ThresholdV1);
            ValidationUtils.ThrowIfIsOutOfRange(MinThresholdV2, MaxThresholdV2, value.ThresholdV2);
        }

        /// <summary>
        /// Byte 0 becomes V1 and byte 1 becomes V2. Both use the same 313.3 / byte formula as
        /// CalculateThresholdV2.
        /// </summary>
        public override Data.LowBatteryVoltageThreshold OnDecode(Parameter parameter)
        {
            var data = parameter.Data;

            var v1 = CalculateThresholdV1(data[0]);
            var v2 = CalculateThresholdV1(data[1]);

            return new Data.LowBatteryVoltageThreshold() { ThresholdV1 = v1, ThresholdV2 = v2 };
        }

        /// <summary>
        /// V1's byte comes first and V2's second in the array that BitConverterExtension packs into
        /// a 16-bit value.
        /// </summary>
        protected override byte[] OnEncode(Data.LowBatteryVoltageThreshold value)
        {
            var encode = BitConverterExtension.ToInt16((new[] {
                CalculateRegisterByteFromThresholdV1(value.ThresholdV1),
                CalculateRegisterByteFromThresholdV2(value.ThresholdV2) }), 0, true);

            Parameter.Encode(encode);
            return Parameter.Data;
        }

        #endregion

        #region Thresholds

        #region U1

        public decimal MaxThresholdV1
        {
            get { return 3.0M; }
        }

        public decimal MinThresholdV1
        {
            get { return 2.0M; }
        }

        #endregion

        #region U2

        public decimal MaxThresholdV2
        {
            get { return 3.0M; }
        }

        public decimal MinThresholdV2
        {
            get { return 2.0M; }
        }

        #endregion

        #endregion


        #region Calculations

        /// <summary>
        /// Rounds 313.3 / voltage to a whole byte. For example, 2.0 V gives 156.65, stored as 157,
        /// and 3.0 V gives 104.43, stored as 104. A voltage of zero would throw on the division.
        /// </summary>
        public byte CalculateRegisterByteFromThresholdV1(decimal voltage)
        {
            return (byte)MathExtensions.Round((313.3M / (voltage)), 0);
        }

        public byte CalculateRegisterByteFromThresholdV2(decimal voltage)
        {
            return CalculateRegisterByteFromThresholdV1(voltage);
        }

        /// <summary>
        /// Rounds to one decimal place. For example, 157 gives 1.9955, which becomes 2.0, and 104
        /// gives 3.0125, which becomes 3.0. A zero byte throws DivideByZeroException.
        /// </summary>
        public decimal CalculateThresholdV1(byte value)
        {
            return MathExtensions.Round(313.3M / value, 1);
        }

        public decimal CalculateThresholdV2(byte value)
        {
            return MathExtensions.Round(313.3M / value, 1);
        }


        #endregion


    }

}
