namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    using System;

    using AT.Communication.Protocols.APT_VERTI_1.Enums;
    using AT.Communication.Registers;

    #region Using Directives

    #endregion
    /// <summary>
    /// Provides abilities to work with sniffer mode configuration data
    /// </summary>
    public class SnifferConfig : Register<SnifferConfigFlags>
    {
        /// <summary>
        /// Indicates whether the register is read only
        /// </summary>
        public override bool IsReadOnly
        {
            get { return true; }
        }
        
        /// <summary>
        /// Length of the register data
        /// </summary>
        public override byte Length
        {
            // One byte holding the sniffer flags.
            get { return 1; }

            // ReSharper disable once ValueParameterNotUsed
            set { }
        }

        /// <summary>
        /// Register number
        /// </summary>
        public override byte Number
        {
            get { return 0x30; }
        }


        /// <summary>
        /// Executes processing on decoding
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>decoded value</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">data</exception>
        protected override SnifferConfigFlags OnDecode(byte[] data)
        {
            if (data.Length < Length)
                throw new ArgumentOutOfRangeException("data");

            // The raw byte is cast directly, so bits without a named flag are kept in the value.
            return (SnifferConfigFlags) data[0];
        }

        /// <summary>
        /// Executes processing on encoding
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// encoded byte array
        /// </returns>
        protected override byte[] OnEncode(SnifferConfigFlags value)
        {
            return new[] { (byte)Value };
        }
    }
}
