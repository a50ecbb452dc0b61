/*
 * Battery wear level threshold held as a 16-bit raw count and shown as the count times 0.46603,
 * rounded to three decimals. It replaces the decimal base's multiplier scaling with its own
 * conversion. It reads and writes the two raw bytes through BitConverterExtension, using the same
 * flag in both directions.
 */
using Apt.Utils.Conversion;
using Apt.Utils;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Thresholds
{
    public class BatteryWearLevelThreshold : AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common.WmbusRegisterDecimal
    {
        private const decimal Multiplier = 0.46603M;

        public override bool IsEnergyProfile
        {
            get { return true; }
        }

        internal BatteryWearLevelThreshold() { }

        internal override AT.Communication.Protocols.Wmbus.Parameters.DataFieldTypes Type
        {
            get { return AT.Communication.Protocols.Wmbus.Parameters.DataFieldTypes.DIF_16_BIT_INTEGER; }
        }

        internal override AT.Communication.Protocols.Wmbus.Parameters.VIF_CODES VifCode
        {
            get { return AT.Communication.Protocols.Wmbus.Parameters.VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        public override byte Number
        {
            get { return 75; }
        }

        #region RegisterBase Members

        public override bool IsReadOnly
        {
            get { return !CanBeSaved && !CanBeReset; }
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

        #endregion

        public override decimal OnDecode(AT.Communication.Protocols.Wmbus.Parameters.Parameter parameter)
        {
            var regTerm = BitConverterExtension.ToUInt16(parameter.Data, 0, true);
            return this.CalculateValue(regTerm);
        }


        protected override byte[] OnEncode(decimal value)
        {
            byte[] result = BitConverterExtension.GetBytes(this.CalculateRegisterValue(value), true);
            // The raw bytes are loaded with Parameter.Decode rather than Encode, and
            // Parameter.Data is what gets returned.
            this.Parameter.Decode(result);
            return this.Parameter.Data;

        }


        public decimal CalculateValue(ushort registerValue)
        {
            // Raw 100 gives 46.603, and the largest raw value, 65535, gives 30541.276.
            return MathExtensions.Round(registerValue * Multiplier, 3);
        }

        public ushort CalculateRegisterValue(decimal value)
        {
            // 46.603 gives 100 again. A quotient that rounds outside 0 to 65535, such as anything
            // above about 30541.5, makes the cast throw OverflowException.
            return (ushort)MathExtensions.Round(value / Multiplier, 0);
        }
    }
}
