using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;
using Apt.Utils;
using WorkingTimeExceedBatteryLifeThresholdData = AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data.WorkingTimeExceedBatteryLifeThreshold;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Thresholds
{
    /// <summary>
    /// Represents the working time exceed battery life threshold.
    /// </summary>
    public class WorkingTimeExceedBatteryLifeThreshold : WmbusRegister<WorkingTimeExceedBatteryLifeThresholdData>
    {
        internal WorkingTimeExceedBatteryLifeThreshold()
        {
        }

        /// <summary>
        /// Gets the VIF code.
        /// </summary>
        /// <value>The VIF code.</value>
        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        /// <summary>
        /// Gets a Boolean value indicating whether this instance is read only.
        /// </summary>
        /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
        public override bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_16_BIT_INTEGER; }
        }

        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <value>The number.</value>
        public override byte Number
        {
            get { return 0x5B; }
        }

        /// <summary>
        /// Gets the minimum value the value of register can be.
        /// </summary>
        /// <value>The minimum value the value of register can be.</value>
        public WorkingTimeExceedBatteryLifeThresholdData MinValue
        {
            // Encodes to 5 * 365 = 1825 days.
            get { return new WorkingTimeExceedBatteryLifeThresholdData(5, 0); }
        }

        /// <summary>
        /// Gets the maximum value the value of register can be.
        /// </summary>
        /// <value>The maximum value the value of register can be.</value>
        public WorkingTimeExceedBatteryLifeThresholdData MaxValue
        {
            // Encodes to ceiling(20.9167 * 365) = 7635 days, well within a ushort.
            get { return new WorkingTimeExceedBatteryLifeThresholdData(20, 11); }
        }


        /// <summary>
        /// Gets a Boolean value indicating whether this instance can be saved.
        /// </summary>
        /// <value><c>true</c> if this instance can be saved; otherwise, <c>false</c>.</value>
        public override bool CanBeSaved
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a Boolean value indicating whether this instance can be read.
        /// </summary>
        /// <value><c>true</c> if this instance can be read; otherwise, <c>false</c>.</value>
        public override bool CanBeRead
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a Boolean value indicating whether this instance can be reset.
        /// </summary>
        ///  <value><c>true</c> if this instance can be reset; otherwise, <c>false</c>.</value>
        public override bool CanBeReset
        {
            get { return false; }
        }

        public override WorkingTimeExceedBatteryLifeThresholdData OnDecode(Parameter parameter)
        {
            // The value counts days with 365-day years; leap days are not considered.
            var value = (ushort)parameter.DataValue;

            var year = (byte)(value / 365.0M);
            // Example: 7635 / 365 = 20.918, giving year 20 and 0.918 * 12 = 11.01, so month 11.
            var month = (byte)(((value / 365.0M) - year) * 12.0M);

            return new WorkingTimeExceedBatteryLifeThresholdData(year, month);
        }

        protected override byte[] OnEncode(WorkingTimeExceedBatteryLifeThresholdData value)
        {
            // Ceiling pairs with the truncation in OnDecode: 5 years 1 month gives 1855.4, which
            // becomes 1856, and that decodes to 1.02, so month 1.
            var dataField = (ushort)MathExtensions.Ceiling(((decimal)value.Year + (decimal)value.Month/12) * 365, 0);
            Parameter.Encode(dataField);

            return Parameter.Data;
        }
    }
}
