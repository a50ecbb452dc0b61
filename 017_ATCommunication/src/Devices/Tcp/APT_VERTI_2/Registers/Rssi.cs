/*
 * Declares the Rssi register: a read-only signed single-byte register with number 0x32, built on
 * RegisterSByte.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.APT_VERTI_2.Registers
{
    public class Rssi : RegisterSByte
    {
        #region Overrides of RegisterSByte

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override byte Number
        {
            get { return 0x32; }
        }

        #endregion
    }
}
