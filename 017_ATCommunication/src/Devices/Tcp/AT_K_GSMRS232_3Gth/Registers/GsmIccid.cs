namespace AT.Communication.Devices.Tcp.AT_K_GSMRS232_3Gth.Registers
{
    using System;
    using System.Text.RegularExpressions;
    using AT.Communication.Registers;
    using Apt.Utils.Conversion;
    using AT.Models.Parameters;

    /// <summary>
    /// Defines SIM ICCID register.
    /// </summary>
    public class GsmIccid : Register<string>
    {
        /// <summary>
        /// Gets length of the register in bytes.
        /// </summary>
        /// <value>The length of the register.</value>
        public override byte Length
        {
            // Fixed at 10 bytes. The setter discards assignments, so the length cannot change.
            get { return 0x0A; }
            set { }
        }

        /// <summary>
        /// Gets the register number.
        /// </summary>
        public override byte Number
        {
            get { return 0x23; }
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
        /// <exception cref="System.ArgumentNullException">Thrown when data is null.</exception>
        /// <exception cref="System.ArgumentException">Data length is incorrect.</exception>
        protected override string OnDecode(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            // Must match Length exactly. Shorter or longer data is rejected rather than padded or
            // cut.
            if (data.Length != 10)
            {
                throw new ArgumentException("Data length is incorrect");
            }

            var sim = data.ToString(0).Trim();
            // Only digits survive, so spaces and separators are removed. An all-space payload
            // yields a zero-length string.
            return Regex.Replace(sim, "[^0-9]", "");
        }

        /// <summary>
        /// Called when encode.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The encoded data.</returns>
        /// <exception cref="System.NotSupportedException">Always thrown; the register is read only.</exception>
        protected override byte[] OnEncode(string value)
        {
            // Read-only register; encoding always throws.
            throw new NotSupportedException();
        }
    }
}
