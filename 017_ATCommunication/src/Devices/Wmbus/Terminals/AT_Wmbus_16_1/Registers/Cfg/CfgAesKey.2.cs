namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
    using System;

    using AT.Models.Parameters;
    using AT.Communication.Registers;

    /// <summary>
    /// Aes key register.
    /// </summary>
    public class CfgAesKey : RegisterBytes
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
                return 16;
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
                return 0xB2;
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
        /// Gets the initialize value.
        /// </summary>
        /// <value>
        /// The initialize value.
        /// </value>
        public override byte InitializeValue
        {
            get
            {
                // This is the value used to fill the register before any key is set.
                return 0;
            }
        }

        /// <summary>
        /// Called when [encode].
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// register value on data bytes
        /// </returns>
        protected override byte[] OnEncode(byte[] value)
        {
            // The key must be exactly 16 bytes. Shorter or longer input is rejected before the
            // base class encodes it.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (value.Length != Length)
            {
                throw new ArgumentException("Aes key has invalid length");
            }

            return base.OnEncode(value);
        }
    }
}
