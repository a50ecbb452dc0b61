/*
 * Unsigned 16-bit register scaled by the VIB multiplier, accepting 0 through 65535 unless a
 * subclass narrows the range.
 */
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common
{
    public abstract class WmbusRegisterUInt16 :
        WmbusRegisterBuildInType<UInt16>
    {
        #region IWmbusRegisterBuildInType<UInt16> Members

        public override UInt16 MinValue
        {
            get { return UInt16.MinValue; }
        }

        public override UInt16 MaxValue
        {
            get { return UInt16.MaxValue; }
        }

        #endregion

        public override UInt16 OnDecode(Parameter parameter)
        {
            // The raw value is multiplied and cast back to ushort; for example, raw 300 with
            // multiplier 10 decodes to 3000.
            return (ushort)(((UInt16)parameter.DataValue) * parameter.VIB.Multiplier);
        }

        protected override byte[] OnEncode(UInt16 value)
        {
            // Division reverses the decode scaling, so 3000 with multiplier 10 is encoded as raw
            // 300.
            value = (ushort)(value / Parameter.VIB.Multiplier);

            Parameter.Encode(value);
            return Parameter.Data;
        }
    }
}
