/*
 * Declares the ApnPassword register: a writable string register with number 0x23, encoded and
 * decoded by RegisterString.
 */
namespace AT.Communication.Devices.Tcp.APT_VERTI_2.Registers
{
    public class ApnPassword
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
            get { return 0x23; }
        }

        #endregion
    }
}
