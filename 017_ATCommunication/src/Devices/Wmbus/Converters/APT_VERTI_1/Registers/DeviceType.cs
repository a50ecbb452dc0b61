using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    /// <summary>
    /// Represents device type register (R 5 1).
    /// </summary>
    public class DeviceType : RegisterByte
    {
        /// <summary>
        /// <see cref="IRegister.IsReadOnly"/>.
        /// </summary>
        public override bool IsReadOnly
        {
            // The single-byte coding comes from RegisterByte; this class fixes only the number and
            // read-only access.
            get { return true; }
        }

        /// <summary>
        /// <see cref="IRegister.Number"/>.
        /// </summary>
        public override byte Number
        {
            get { return 5; }
        }
    }
}
