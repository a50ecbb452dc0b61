/*
 * Declares the MidletName register: read-only, number 0x51, a zero-terminated string handled by
 * RegisterString.
 */
namespace AT.Communication.Devices.Tcp.APT_VERTI_2.Registers
{
    public class MidletName
        :
            Bases.RegisterString
    {
        #region Overrides of RegisterString

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override byte Number
        {
            get { return 0x51; }
        }

        #endregion
    }
}
