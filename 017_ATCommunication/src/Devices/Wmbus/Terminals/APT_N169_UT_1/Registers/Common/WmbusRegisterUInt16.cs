/*
 * Base for unsigned 16-bit registers that scale raw values by the value block's multiplier on
 * decode and divide by it on encode.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common
{
    public abstract class WmbusRegisterUInt16 : WmbusRegisterBuildInType<UInt16>
    {
        public override UInt16 MinValue
        {
            get { return UInt16.MinValue; }
        }

        public override UInt16 MaxValue
        {
            get { return UInt16.MaxValue; }
        }

        public override UInt16 OnDecode(AT.Communication.Protocols.Wmbus.Parameters.Parameter parameter)
        {
            return (ushort)((decimal)(UInt16)parameter.DataValue * parameter.VIB.Multiplier);
        }

        protected override byte[] OnEncode(UInt16 value)
        {
            // The quotient is truncated, so 5 with multiplier 10 gives 0.5 and is encoded as 0;
            // results outside 0 to 65535 throw OverflowException.
            value = (ushort)(value / Parameter.VIB.Multiplier);
            Parameter.Encode(value);
            return Parameter.Data;
        }
    }

}
