/*
 * Base for signed 8-bit registers that scale raw values by the value block's multiplier on decode
 * and divide by it on encode.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common
{
    public abstract class WmbusRegisterSByte : WmbusRegisterBuildInType<SByte>
    {
        public override SByte MinValue
        {
            get { return SByte.MinValue; }
        }

        public override SByte MaxValue
        {
            get { return SByte.MaxValue; }
        }

        public override SByte OnDecode(AT.Communication.Protocols.Wmbus.Parameters.Parameter parameter)
        {
            return (sbyte)((decimal)(SByte)parameter.DataValue * parameter.VIB.Multiplier);
        }

        protected override byte[] OnEncode(SByte value)
        {
            // The quotient is a decimal, and the cast back to sbyte throws OverflowException
            // outside -128 to 127. For example, 100 with multiplier 0.1 gives 1000.
            value = (sbyte)(value / Parameter.VIB.Multiplier);
            Parameter.Encode(value);
             return Parameter.Data;
        }
    }
}
