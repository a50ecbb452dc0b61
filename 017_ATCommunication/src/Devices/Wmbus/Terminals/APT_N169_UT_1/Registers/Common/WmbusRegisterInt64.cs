/*
 * Base for signed 64-bit registers that scale raw values by the value block's multiplier on decode
 * and divide by it on encode.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common
{
    public abstract class WmbusRegisterInt64 : WmbusRegisterBuildInType<Int64>
    {
        public override Int64 MinValue
        {
            get { return Int64.MinValue; }
        }

        public override Int64 MaxValue
        {
            get { return Int64.MaxValue; }
        }

        public override Int64 OnDecode(AT.Communication.Protocols.Wmbus.Parameters.Parameter parameter)
        {
            // DataValue must be a boxed long. Truncation goes toward zero, so raw -15 with
            // multiplier 0.1 gives -1.5 and decodes to -1.
            return (long)((decimal)(Int64)parameter.DataValue * parameter.VIB.Multiplier);
        }

        protected override byte[] OnEncode(Int64 value)
        {
            value = (long)(value / Parameter.VIB.Multiplier);
            Parameter.Encode(value);
            return Parameter.Data;
        }
    }

}
