/*
 * Declares the GPRS APN password register, a writable ASCII string of up to 16 characters that may
 * be empty.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class GprsApnPassword : RegisterAsciiStringBase
    {
        #region Overrides

        public override byte Number => RegisterCodes.GprsApnPassword;

        public override bool IsReadOnly => false;

        public override byte MaxCharactersCount => 16;

        public override byte MinCharactersCount => 0;

        #endregion Overrides
    }
}
