/*
 * Interface 3 readouts register at number 0x83; the base class reads the data, and this class
 * supplies the interface number and address.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    /// <summary>
    ///     Interface. Readouts
    /// </summary>
    public class InterfaceReadouts3 : InterfaceReadoutsBase
    {
        #region Overrides

        protected override byte InterfaceNumber => 3;

        public override byte Number => 0x0083;

        #endregion Overrides
    }
}
