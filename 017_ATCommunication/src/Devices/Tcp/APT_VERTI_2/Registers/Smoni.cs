/*
 * Declares the Smoni register: read-only, number 0x35, a zero-terminated string handled by
 * RegisterString.
 */
namespace AT.Communication.Devices.Tcp.APT_VERTI_2.Registers
{
    public class Smoni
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
            get { return 0x35; }
        }

        #endregion
    }
}
