/*
 * Declares the Imei register: read-only, number 4, a zero-terminated string encoded and decoded by
 * RegisterString.
 */
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Tcp.APT_VERTI_2.Registers
{
    public class Imei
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
            get { return 4; }
        }

        #endregion
    }
}
