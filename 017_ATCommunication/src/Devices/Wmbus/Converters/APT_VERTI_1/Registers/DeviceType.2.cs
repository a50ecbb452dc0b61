/*
 * Declares read-only register 5 on top of RegisterByte, which supplies the length and the byte
 * conversion; only the number and the read-only flag are set here.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    public class DeviceType : RegisterByte
    {
        #region Properties - Overrides
        public sealed override bool IsReadOnly
        {
            get { return true; }
        }
        public sealed override byte Number
        {
            get { return 5; }
        }
        #endregion

    }
}
