/*
 * Decimal register scaled through the VIB multiplier; its bounds span all of decimal, so the
 * inherited range check accepts any value.
 */
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common
{
    public abstract class WmbusRegisterDecimal :
        WmbusRegisterBuildInType<decimal>
    {
        #region IWmbusRegisterBuildInType<decimal> Members

        public override decimal MinValue
        {
            get { return decimal.MinValue; }
        }

        public override decimal MaxValue
        {
            get { return decimal.MaxValue; }
        }

        #endregion

        public override decimal OnDecode(Parameter parameter)
        {
            return (decimal)parameter.DataValue * parameter.VIB.Multiplier;
        }

        protected override byte[] OnEncode(decimal value)
        {
            // Dividing before encoding undoes the multiply in OnDecode; for example, 2.5 with
            // multiplier 0.1 is stored as 25.
            value /= Parameter.VIB.Multiplier;

            Parameter.Encode(value);
            return Parameter.Data;
        }
    }
}
