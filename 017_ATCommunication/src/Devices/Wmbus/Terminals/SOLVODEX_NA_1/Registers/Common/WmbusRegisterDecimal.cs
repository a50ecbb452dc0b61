/*
 * Decimal register scaled by the Parameter's VIB multiplier: decoding multiplies the raw
 * DataValue, and encoding divides before Parameter.Encode. With a multiplier of 0.01, a raw 1234
 * reads as 12.34, and writing 12.34 stores 1234.
 */
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common
{
    public abstract class WmbusRegisterDecimal : WmbusRegisterBuildInType<decimal>
    {
        #region Overrides of WmbusRegisterBuildInType<decimal>

        /// <summary>
        /// Full decimal range, so range validation accepts any value.
        /// </summary>
        public override decimal MinValue
        {
            get { return decimal.MinValue; }
        }

        public override decimal MaxValue
        {
            get { return decimal.MaxValue; }
        }

        public override decimal OnDecode(Parameter parameter)
        {
            return (decimal)parameter.DataValue * parameter.VIB.Multiplier;
        }

        protected override byte[] OnEncode(decimal value)
        {
            value /= Parameter.VIB.Multiplier;
            Parameter.Encode(value);
            return Parameter.Data;
        }

        #endregion
    }
}
