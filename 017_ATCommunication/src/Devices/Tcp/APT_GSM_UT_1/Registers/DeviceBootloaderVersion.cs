/*
 * Declares the bootloader version register, read as a single read-only byte.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class DeviceBootloaderVersion : RegisterByte
    {
        #region Overrides

        public override byte Number => RegisterCodes.DeviceBootloaderVersion;

        public override bool IsReadOnly => true;

        #endregion Overrides
    }
}
