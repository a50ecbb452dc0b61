namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers {
    using System;
    using AT.Communication.Registers;
    using Apt.Utils.Conversion;
    using AT.Models.Parameters;
    using Utils;
    using Apt.Utils;

    /// <summary>
    /// Defines register containing information about energy left in battery.
    /// </summary>
    public class BatteryEnergy : Register<Decimal> {

        #region IRegister Members

        /// <summary>
        /// Gets unit prefix.
        /// </summary>
        public SiPrefixes UnitPrefix => SiPrefixes.Mili;

        /// <summary>
        /// Gets unit.
        /// </summary>
        public Units Unit => Units.Ah;

        /// <summary>
        /// Gets value decimal places count.
        /// </summary>
        public int DecimalPlaces => 1;

        /// <summary>
        /// Gets register value.
        /// </summary>
        public override Decimal Value { get; protected set; }

        /// <summary>
        /// Gets register data length.
        /// </summary>
        public override Byte Length
        {
            get
            {
                return 4;
            }
            // Assignments are ignored; the length is always 4.
            set
            {

            }
        }

        /// <summary>
        /// Gets register number.
        /// </summary>
        public override Byte Number
        {
            get
            {
                return 0x42;
            }
        }

        /// <summary>
        /// Gets value indicating if register is read only.
        /// </summary>
        public override Boolean IsReadOnly
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Converts raw data to value.
        /// </summary>
        /// <param name="data">Array containing raw data to convert.</param>
        /// <returns>Converted value.</returns>
        protected override Decimal OnDecode(Byte[] data)
        {
            // The raw count is multiplied by 466.03 / 65536000 and rounded to one decimal, giving
            // mAh. Example: raw 1,000,000 gives 7.111, which rounds to 7.1.
            return ((Decimal) data.ToUInt32(0, true) * 466.03m / 65536000m).Round(1);
        }

        /// <summary>
        /// Converts value to raw data.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <returns>Raw data.</returns>
        protected override Byte[] OnEncode(Decimal value)
        {
            // Read-only register, so encoding is never supported.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets register value as parameters list.
        /// </summary>
        /// <returns>List of <see cref="ParameterBase"/> objects.</returns>
        public override AT.Models.Parameters.ParameterBase[] GetParameters()
        {
            // Reported in mAh, matching UnitPrefix and Unit above.
            return new ParameterBase[] {
                new Numeric(Types.BatteryEnergy, this.Value, SiPrefixes.Mili, Units.Ah)
            };
        }

        /// <summary>
        /// Gets a value indicating whether this instance has instant read parameters.
        /// </summary>
        internal override Boolean HasInstantReadParameters
        {
            get
            {
                return true;
            }
        }

        #endregion
    }
}
