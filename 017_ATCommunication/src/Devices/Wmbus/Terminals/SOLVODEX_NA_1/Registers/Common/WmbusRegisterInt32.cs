/*
 * Signed 32-bit register scaled by the VIB multiplier, with the full Int32 range as its bounds.
 */
using AT.Communication.Protocols.Wmbus.Parameters;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common
{
    public abstract class WmbusRegisterInt32 :
        WmbusRegisterBuildInType<Int32>
    {
        #region IWmbusRegisterBuildInType<Int32> Members

        public override Int32 MinValue
        {
            get { return Int32.MinValue; }
        }

        public override Int32 MaxValue
        {
            get { return Int32.MaxValue; }
        }

        #endregion

        public override Int32 OnDecode(Parameter parameter)
        {
            // The raw value is multiplied and cast back to int; for example, raw 1500 with
            // multiplier 10 gives 15000.
            return (int)(((Int32)parameter.DataValue) * parameter.VIB.Multiplier);
        }

        protected override byte[] OnEncode(Int32 value)
        {
            // Division reverses the decode scaling, so 15000 is written as raw 1500.
            value = (int)(value / Parameter.VIB.Multiplier);

            Parameter.Encode(value);
            return Parameter.Data;
        }
    }
}
