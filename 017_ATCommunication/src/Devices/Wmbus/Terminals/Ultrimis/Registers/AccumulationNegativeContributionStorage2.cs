/*
 * Register for the negative-contribution accumulated volume that Ultrimis decoding routes from
 * storage-0 liter values. GetParameters exposes it as an instant Channel2 parameter in liters.
 */
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.Ultrimis.Registers
{
    //НАкопленный учтенный объем
    class AccumulationNegativeContributionStorage2 : Register<decimal>
    {
        internal override bool HasInstantReadParameters
        {
            get
            {
                return true;
            }
        }

        internal AccumulationNegativeContributionStorage2() : base(RegisterCodes.AccumulationNegativeContributionStorage2) { }

        public override ParameterBase[] GetParameters()
        {
            // Before any value is encoded, an empty array is returned rather than null.
            if (ValueObject == null)
                return new ParameterBase[0];
            return new ParameterBase[]
                {
                    new Numeric(global::AT.Models.Parameters.Types.Channel2, Value, SiPrefixes.NoPrefix, global::AT.Models.Parameters.Units.L,"1")
                };                        
        }
    }
}
