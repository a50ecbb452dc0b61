/*
 * Battery life threshold stored on the device as a 16-bit day count and shown as years and months.
 * Decoding splits the days at 365 per year and 12 months per year. Encoding turns years and months
 * back into days through MathExtensions.Ceiling. GetParameters reports the value as a period in
 * days for instant reads.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Thresholds
{
    using BatteryLife = AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.BatteryLife;

    public class BatteryLifeThreshold : AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.WmbusRegister<BatteryLife>
    {
        internal BatteryLifeThreshold() { }

        internal override AT.Communication.Protocols.Wmbus.Parameters.VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        #region RegisterBase members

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
            get { return 74; }
        }

        #endregion

        #region SavableRegister Members

        /// <summary>
        /// The range runs from 5 years 0 months to 20 years 11 months, which is at most about 7635
        /// days and fits the 16-bit field.
        /// </summary>
        public BatteryLife MinValue
        {
            get { return new BatteryLife(5, 0); }
        }

        public BatteryLife MaxValue
        {
            get { return new BatteryLife(20, 11); }
        }

        public override bool CanBeSaved
        {
            get { return true; }
        }

        #endregion

        #region ReadableRegister Members

        public override bool CanBeRead
        {
            get { return true; }
        }

        public override bool CanBeReset
        {
            get { return false; }
        }

        #endregion


        #region Overrides

        public override BatteryLife OnDecode(AT.Communication.Protocols.Wmbus.Parameters.Parameter parameter)
        {
            // DataValue must be a boxed ushort for this unboxing cast.
            var value = (ushort)parameter.DataValue;

            byte year = (byte)(value / 365.0m);
            // Both parts are truncated: 1000 days is 2.7397 years, which gives year 2, and 0.7397
            // × 12 = 8.88 gives month 8.
            byte month = (byte)(((value / 365.0m) - year) * 12);

            return new BatteryLife(year, month);
        }

        protected override byte[] OnEncode(BatteryLife value)
        {

            // Year 2 month 8 gives 2.6667 × 365 = 973.33, which is passed to
            // MathExtensions.Ceiling with zero digits.
            ushort days = (ushort)MathExtensions.Ceiling((value.Year + value.Month / 12.0m) * 365, 0);

            Parameter.Encode(days);
            return Parameter.Data;
        }

        #endregion

        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }

        public override ParameterBase[] GetParameters()
        {
            // This uses integer arithmetic: year 2 month 8 gives 730 + 2920 / 12 = 730 + 243 = 973
            // days.
            int days = this.Value.Year * 365 + this.Value.Month * 365 / 12;
            return new ParameterBase[] { new Period(AT.Models.Parameters.Types.BatteryPackLifeThreshold, TimeSpan.FromDays(days)) };
        }
    }
}
