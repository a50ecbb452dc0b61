/*
 * Base for unsigned 32-bit registers that scale raw values by the value block's multiplier on
 * decode and divide by it on encode.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common
{
    public abstract class WmbusRegisterUInt32 : WmbusRegisterBuildInType<UInt32>
    {
        public override UInt32 MinValue
        {
            get { return UInt32.MinValue; }
        }

        public override UInt32 MaxValue
        {
            get { return UInt32.MaxValue; }
        }

        public override UInt32 OnDecode(AT.Communication.Protocols.Wmbus.Parameters.Parameter parameter)
        {
            // DataValue must be a boxed uint. The product is truncated, so raw 1999 with
            // multiplier 0.001 gives 1.999 and decodes to 1.
            return (uint)((decimal)(UInt32)parameter.DataValue * parameter.VIB.Multiplier);
        }

        protected override byte[] OnEncode(UInt32 value)
        {
            value = (uint)(value / Parameter.VIB.Multiplier);
            Parameter.Encode(value);
            return Parameter.Data;
        }
    }
}
