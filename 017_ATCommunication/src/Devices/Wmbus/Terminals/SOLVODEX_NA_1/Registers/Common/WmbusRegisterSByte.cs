/*
 * Signed 8-bit register scaled by the VIB multiplier, accepting -128 through 127 unless a subclass
 * narrows the range.
 */
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common
{
    public abstract class WmbusRegisterSByte :
        WmbusRegisterBuildInType<SByte>
    {
        #region IWmbusRegisterBuildInType<SByte> Members

        public override SByte MinValue
        {
            get { return SByte.MinValue; }
        }

        public override SByte MaxValue
        {
            get { return SByte.MaxValue; }
        }

        #endregion

        public override SByte OnDecode(Parameter parameter)
        {
            // The raw value is multiplied and cast back to sbyte; for example, raw -5 with
            // multiplier 10 gives -50.
            return (sbyte)(((SByte)(parameter.DataValue)) * parameter.VIB.Multiplier);
        }

        protected override byte[] OnEncode(SByte value)
        {
            // Division reverses the decode scaling, so -50 with multiplier 10 is written as raw
            // -5.
            value = (sbyte)(value / Parameter.VIB.Multiplier);

            Parameter.Encode(value);
            return Parameter.Data;
        }
    }
}
