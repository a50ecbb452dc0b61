
/*
 * Base for registers holding a decimal: decoding multiplies the raw parameter value by the value
 * block's multiplier, and encoding divides by it before passing the result to the parameter. Any
 * decimal value is allowed.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common
{
    public abstract class WmbusRegisterDecimal : WmbusRegisterBuildInType<decimal>
    {
        public override decimal MinValue
        {
            get { return -79228162514264337593543950335M; }
        }

        public override decimal MaxValue
        {
            get { return 79228162514264337593543950335M; }
        }

        public override decimal OnDecode(AT.Communication.Protocols.Wmbus.Parameters.Parameter parameter)
        {
            return (decimal)(parameter.DataValue) * parameter.VIB.Multiplier; ;
        }

        protected override byte[] OnEncode(decimal value)
        {
            value = value / Parameter.VIB.Multiplier;
            Parameter.Encode(value);
            return Parameter.Data;
        }
    }
}
