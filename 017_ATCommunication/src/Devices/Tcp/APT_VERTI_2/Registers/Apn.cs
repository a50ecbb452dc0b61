/*
 * Declares the Apn register: a writable string register with number 0x21, stored as a
 * zero-terminated string by RegisterString.
 */
namespace AT.Communication.Devices.Tcp.APT_VERTI_2.Registers
{
    public class Apn
        :
            Bases.RegisterString
    {
        #region Overrides of RegisterString

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override byte Number
        {
            get { return 0x21; }
        }

        #endregion
    }
}
