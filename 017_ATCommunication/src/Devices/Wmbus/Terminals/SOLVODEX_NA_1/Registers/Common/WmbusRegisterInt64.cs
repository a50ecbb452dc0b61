/*
 * Signed 64-bit register scaled by the VIB multiplier, with the full Int64 range as its bounds.
 */
using AT.Communication.Protocols.Wmbus.Parameters;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common
{
    public abstract class WmbusRegisterInt64 :
        WmbusRegisterBuildInType<Int64>
    {
        #region IWmbusRegisterBuildInType<Int64> Members

        public override Int64 MinValue
        {
            get { return Int64.MinValue; }
        }

        public override Int64 MaxValue
        {
            get { return Int64.MaxValue; }
        }

        #endregion

        public override Int64 OnDecode(Parameter parameter)
        {
            // The raw value times the multiplier is cast back to long; for example, raw 7 with
            // multiplier 1000 decodes to 7000.
            return (Int64)(((Int64)parameter.DataValue) * parameter.VIB.Multiplier);
        }

        protected override byte[] OnEncode(Int64 value)
        {
            // Dividing first reverses decoding, so 7000 is encoded as raw 7.
            value = (Int64)(value / Parameter.VIB.Multiplier);

            Parameter.Encode(value);
            return Parameter.Data;
        }
    }
}
