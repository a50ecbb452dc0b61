namespace AT.Communication.Devices.Tcp.AT_K_GSMRS232_3Gth.Registers
{
    using System.Globalization;
    using AT.Communication.Registers;
    using AT.Models.Parameters;

    /// <summary>
    /// Defines hardware version register.
    /// </summary>
    public class DeviceHardwareVersion : RegisterByte
    {
        /// <summary>
        /// Gets the register number.
        /// </summary>
        public override byte Number
        {
            // Register numbers used by the registers shown are 0x01, 0x02, 0x03, 0x08, 0x22 and
            // 0x23. Each appears once in RegistersCollection.
            get { return 0x02; }
        }

        /// <summary>
        /// Gets a value indicating whether this register is read only.
        /// </summary>
        public override bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Determines whether the register has instant read parameters. If this method returns true OnGetInstantReadParameters will be called.
        /// </summary>
        /// <returns>True if has parameters; otherwise false.</returns>
        internal override bool HasInstantReadParameters
        {
            // True so that GetParameters is used to report the hardware version as an instant-read
            // parameter.
            get { return true; }
        }

        /// <summary>
        /// Gets the parameters for instant read.
        /// </summary>
        /// <returns>Read parameters.</returns>
        public override ParameterBase[] GetParameters()
        {
            // Invariant culture keeps the text independent of the thread culture. A value of 12
            // gives "12".
            return new ParameterBase[] { new Numeric(Types.HardwareVersion, this.Value.ToString(CultureInfo.InvariantCulture), null) };
        }
    }

    /// <summary>
    /// Defines serial number register.
    /// </summary>
    public class DeviceSerialNumber : RegisterUInt32
    {
        /// <summary>
        /// Gets the register number.
        /// </summary>
        public override byte Number
        {
            get { return 0x03; }
        }

        /// <summary>
        /// Gets a value indicating whether this register is read only.
        /// </summary>
        public override bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether register length is little endian.
        /// </summary>
        public override bool IsLittleEndian
        {
            // Little-endian: bytes 01 02 00 00 decode to 0x00000201 = 513.
            get { return true; }
        }
    }

    /// <summary>
    /// Defines software version register.
    /// </summary>
    public class DeviceSoftwareVersion : RegisterByte
    {
        /// <summary>
        /// Gets the register number.
        /// </summary>
        public override byte Number
        {
            get { return 0x01; }
        }

        /// <summary>
        /// Gets a value indicating whether this register is read only.
        /// </summary>
        public override bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Determines whether the register has instant read parameters. If this method returns true OnGetInstantReadParameters will be called.
        /// </summary>
        /// <returns>True if has parameters; otherwise false.</returns>
        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the parameters for instant read.
        /// </summary>
        /// <returns>Read parameters.</returns>
        public override ParameterBase[] GetParameters()
        {
            // Same as the hardware version: invariant formatting and a single Numeric parameter
            // typed as software version.
            return new ParameterBase[] { new Numeric(Types.SoftwareVersion, this.Value.ToString(CultureInfo.InvariantCulture), null) };
        }
    }

    /// <summary>
    ///Defines Voltage register.
    /// </summary>
    public class DeviceVoltage : RegisterInt16
    {
        /// <summary>
        /// Gets the register number.
        /// </summary>
        public override byte Number
        {
            get { return 0x08; }
        }

        /// <summary>
        /// Gets a value indicating whether this register is read only.
        /// </summary>
        public override bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether register length is little endian.
        /// </summary>
        public override bool IsLittleEndian
        {
            // Signed 16-bit, little-endian: bytes E8 03 give 1000, and bytes 18 FC give -1000.
            get { return true; }
        }
    }
}
