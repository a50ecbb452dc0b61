/*
 * Unsigned 32-bit register scaled by the VIB multiplier, accepting the full UInt32 range unless a
 * subclass narrows it.
 */
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common
{
    public abstract class WmbusRegisterUInt32 :
        WmbusRegisterBuildInType<UInt32>
    {
        #region IWmbusRegisterBuildInType<UInt32> Members

        public override UInt32 MinValue
        {
            get { return UInt32.MinValue; }
        }

        public override UInt32 MaxValue
        {
            get { return UInt32.MaxValue; }
        }

        #endregion

        public override UInt32 OnDecode(Parameter parameter)
        {
            // The raw value is multiplied and cast back to uint; for example, raw 1234 with
            // multiplier 100 decodes to 123400.
            return (uint)(((UInt32)parameter.DataValue) * parameter.VIB.Multiplier);
        }

        protected override byte[] OnEncode(UInt32 value)
        {
            // Division reverses the decode scaling, so 123400 with multiplier 100 is written as
            // raw 1234.
            value = (uint)(value / Parameter.VIB.Multiplier);

            Parameter.Encode(value);
            return Parameter.Data;
        }
    }
}
