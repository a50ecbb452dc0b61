/*
 * Writable ASCII register for the SIM PIN code, giving RegisterAsciiStringBase bounds of 0 to 8
 * characters, so an empty code is within range.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    /// <summary>
    /// SIM PIN code, up to 8 ASCII characters.
    /// </summary>
    public class GsmPinCode : RegisterAsciiStringBase
    {
        #region Overrides

        public override byte Number => RegisterCodes.GsmPinCode;

        public override bool IsReadOnly => false;

        public override byte MaxCharactersCount => 8;

        public override byte MinCharactersCount => 0;

        #endregion Overrides
    }
}
