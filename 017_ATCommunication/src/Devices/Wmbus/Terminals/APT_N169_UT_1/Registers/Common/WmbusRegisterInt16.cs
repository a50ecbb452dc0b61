/*
 * Base for signed 16-bit registers that convert between raw and scaled values using the value
 * block's multiplier.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common
{
    public abstract class WmbusRegisterInt16 : WmbusRegisterBuildInType<short>
    {
        public override short MinValue
        {
            get { return Int16.MinValue; }
        }

        public override short MaxValue
        {
            get { return Int16.MaxValue; }
        }

        public override short OnDecode(AT.Communication.Protocols.Wmbus.Parameters.Parameter parameter)
        {
            // DataValue must be a boxed short. The decimal product is truncated, so raw 25 with
            // multiplier 0.1 decodes to 2, and a product outside the short range throws
            // OverflowException.
            return (short)((decimal)(Int16)parameter.DataValue * parameter.VIB.Multiplier);
        }

        protected override byte[] OnEncode(Int16 value)
        {
            value = (short)(value / Parameter.VIB.Multiplier);
            Parameter.Encode(value);
             return Parameter.Data;
        }
    }
}
