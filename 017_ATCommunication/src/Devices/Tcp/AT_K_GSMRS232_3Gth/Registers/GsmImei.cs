namespace AT.Communication.Devices.Tcp.AT_K_GSMRS232_3Gth.Registers
{
    using AT.Communication.Registers;
    using Apt.Utils.Conversion;
    using AT.Models.Parameters;

    /// <summary>
    /// Defines SIM IMEI register.
    /// </summary>
    public class GsmImei : Register<ulong>
    {
        /// <summary>
        /// Gets a value indicating whether this instance is little endian.
        /// </summary>
        /// <value><c>true</c> if this instance is little endian; otherwise, <c>false</c>.</value>
        public bool IsLittleEndian { get { return true; } }

        /// <summary>
        /// Gets the length of the data.
        /// </summary>
        /// <value>The length of the data.</value>
        public override byte Length { get { return 0x08; } set { } }

        /// <summary>
        /// Gets the register number.
        /// </summary>
        public override byte Number
        {
            get { return 0x22; }
        }

        /// <summary>
        /// Gets a value indicating whether this register is read only.
        /// </summary>
        public override bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Called when decode.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>The decoded value.</returns>
        protected override ulong OnDecode(byte[] data)
        {
            // Decoding and encoding share the IsLittleEndian flag, so both directions use the same
            // byte order.
            return Bcd.ToUInt64(data, IsLittleEndian);
        }

        /// <summary>
        /// Called when encode.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The encoded data.</returns>
        protected override byte[] OnEncode(ulong value)
        {
            // Length (8) is passed to Bcd.GetBytes as the size argument for the encoded data.
            return Bcd.GetBytes(Value, IsLittleEndian, Length);
        }
    }
}
