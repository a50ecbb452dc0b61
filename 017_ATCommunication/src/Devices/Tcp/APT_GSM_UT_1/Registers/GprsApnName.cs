/*
 * Declares the GPRS APN name register, a writable ASCII string of up to 32 characters that may be
 * empty.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class GprsApnName : RegisterAsciiStringBase
    {
        #region Overrides

        public override byte Number => RegisterCodes.GprsApnName;

        public override bool IsReadOnly => false;

        public override byte MaxCharactersCount => 32;

        public override byte MinCharactersCount => 0;

        #endregion Overrides
    }
}
