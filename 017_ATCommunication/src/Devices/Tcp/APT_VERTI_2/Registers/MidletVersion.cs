/*
 * Declares the MidletVersion register: read-only, number 0x50, a zero-terminated string handled by
 * RegisterString.
 */
namespace AT.Communication.Devices.Tcp.APT_VERTI_2.Registers
{
    public class MidletVersion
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
            get { return 0x50; }
        }

        #endregion
    }
}
