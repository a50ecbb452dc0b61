/*
 * Base for signed 32-bit registers that scale raw values by the value block's multiplier on decode
 * and divide by it on encode.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common
{
    public abstract class WmbusRegisterInt32 : WmbusRegisterBuildInType<Int32>
    {
        public override Int32 MinValue
        {
            get { return Int32.MinValue; }
        }

        public override Int32 MaxValue
        {
            get { return Int32.MaxValue; }
        }

        public override Int32 OnDecode(AT.Communication.Protocols.Wmbus.Parameters.Parameter parameter)
        {
            return (int)((decimal)(Int32)parameter.DataValue * parameter.VIB.Multiplier);
        }

        protected override byte[] OnEncode(Int32 value)
        {
            // The int divided by the decimal multiplier gives a decimal, which is truncated: 7
            // with multiplier 2 gives 3.5 and is encoded as 3.
            value = (int)(value / Parameter.VIB.Multiplier);
            Parameter.Encode(value);
            return Parameter.Data;
        }
    }
}
