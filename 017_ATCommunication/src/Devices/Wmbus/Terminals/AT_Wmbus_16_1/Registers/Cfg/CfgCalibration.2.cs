namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using AT.Models.Parameters;
    using AT.Communication.Registers;

    /// <summary>
    /// Calibration register.
    /// </summary>
    public class CfgCalibration : Register<decimal>
    {
        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public override byte Length
        {
            get
            {
                return 1;
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets the register number.
        /// </summary>
        /// <value>
        /// The register number.
        /// </value>
        public override byte Number
        {
            get
            {
                return 0xB6;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public override decimal Value { get; protected set; }

        /// <summary>
        /// Gets the max value.
        /// </summary>
        /// <value>
        /// The max value.
        /// </value>
        public decimal MaxValue
        {
            get
            {
                return 50.4M;
            }
        }

        /// <summary>
        /// Gets the min value.
        /// </summary>
        /// <value>
        /// The min value.
        /// </value>
        public decimal MinValue
        {
            get
            {
                return -50.8M;
            }
        }

        /// <summary>
        /// Called when [decode].
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>decoded value</returns>
        protected override decimal OnDecode(byte[] data)
        {
            // Each step is 0.397. The byte is read as signed, so 0x80 decodes to -128 * 0.397 =
            // -50.816.
            return (sbyte)data[0] * 0.397M;
        }

        /// <summary>
        /// Called when [encode].
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// register value on data bytes
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">The value is out of range.</exception>
        protected override byte[] OnEncode(decimal value)
        {
            // The limits are about 127 and -128 steps: 127 * 0.397 = 50.419 and -128 * 0.397 =
            // -50.816.
            if (value < MinValue || value > MaxValue)
            {
                throw new ArgumentOutOfRangeException("value"); 
            }
            
            // The decimal to sbyte cast truncates toward zero. For example, 1.0 / 0.397 = 2.52,
            // which becomes raw 2 and decodes to 0.794.
            sbyte rawValue = (sbyte)(value / 0.397M);

            return new []
                {
                    (byte)rawValue
                };
        }
    }
}
