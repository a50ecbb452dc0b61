/*
 * Supplies InterfaceReadoutsBase with interface index 1 and register code InterfaceReadouts1;
 * every other part of this register is inherited from the base.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    /// <summary>
    ///     Interface. Readouts
    /// </summary>
    public class InterfaceReadouts1 : InterfaceReadoutsBase
    {
        #region Overrides

        protected override byte InterfaceNumber => 1;

        public override byte Number => RegisterCodes.InterfaceReadouts1;

        #endregion Overrides
    }
}
