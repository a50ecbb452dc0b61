/*
 * Writable ASCII string register for the second GPRS server setting, giving
 * RegisterAsciiStringBase bounds of 0 to 32 characters, so an empty value is in range.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class GprsServer2 : RegisterAsciiStringBase
    {
        #region Overrides

        public override byte Number => RegisterCodes.GprsServer2;

        public override bool IsReadOnly => false;

        public override byte MaxCharactersCount => 32;

        public override byte MinCharactersCount => 0;

        #endregion Overrides
    }
}
