/*
 * Writable ASCII register for the first GSM phone number, giving RegisterAsciiStringBase bounds of
 * 0 to 16 characters, so an empty number is within range.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    /// <summary>
    /// Phone number 1, up to 16 ASCII characters.
    /// </summary>
    public class GsmPhoneNumber1 : RegisterAsciiStringBase
    {
        #region Overrides

        public override byte Number => RegisterCodes.GsmPhoneNumber1;

        public override bool IsReadOnly => false;

        public override byte MaxCharactersCount => 16;

        public override byte MinCharactersCount => 0;

        #endregion Overrides
    }
}
