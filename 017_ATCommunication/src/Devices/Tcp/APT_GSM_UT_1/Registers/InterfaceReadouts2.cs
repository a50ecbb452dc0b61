/*
 * Supplies InterfaceReadoutsBase with interface index 2 and register code InterfaceReadouts2;
 * every other part of this register is inherited from the base.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    /// <summary>
    ///     Interface. Readouts
    /// </summary>
    public class InterfaceReadouts2 : InterfaceReadoutsBase
    {
        #region Overrides

        protected override byte InterfaceNumber => 2;

        public override byte Number => RegisterCodes.InterfaceReadouts2;

        #endregion Overrides
    }
}
