/*
 * Signed 16-bit register scaled by the VIB multiplier, with the full Int16 range as its bounds.
 */
using AT.Communication.Protocols.Wmbus.Parameters;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common
{
    public abstract class WmbusRegisterInt16 : WmbusRegisterBuildInType<Int16>
    {
        #region IWmbusRegisterBuildInType<Int16> Members

        public override Int16 MinValue
        {
            get { return Int16.MinValue; }
        }

        public override Int16 MaxValue
        {
            get { return Int16.MaxValue; }
        }

        #endregion

        public override short OnDecode(Parameter parameter)
        {
            // Multiplies the raw value and casts back to short; for example, raw 25 with
            // multiplier 10 decodes to 250.
            return (short)(((Int16)parameter.DataValue) * parameter.VIB.Multiplier);
        }

        protected override byte[] OnEncode(short value)
        {
            // Encoding divides first, so 250 becomes raw 25 before Parameter encodes it.
            value = (short)(value / Parameter.VIB.Multiplier);

            Parameter.Encode(value);
            return Parameter.Data;
        }
    }
}
