/*
 * Defines register 19 as a pulse counter with the same 32-bit litre volume format as
 * NumberOfPulses1 but subunit 1. It reports under the NumberOfPulses1 parameter type too, told
 * apart by the "3.1" tag instead of "1.1".
 */
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Parameters;
using BaseTypes = AT.Models.Parameters.Types;
using Units = AT.Communication.Protocols.Wmbus.Data.Units;
using ValueTypes = AT.Communication.Protocols.Wmbus.Data.ValueTypes;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    public class NumberOfPulses2 : Common.NumberOfPulsesBase
    {
        public override int MinValue { get { return int.MinValue; } }
        public override int MaxValue { get { return int.MaxValue; } }
        public override byte Number { get { return 19; } }
        internal override ulong Storage { get { return 0; } }
        /// <summary>
        /// Apart from the register number, subunit 1 is what distinguishes this counter's record
        /// from NumberOfPulses1.
        /// </summary>
        internal override ushort Subunit { get { return 1; } }
        internal override Units Unit { get { return Units.VolumeL; } }
        internal override ValueTypes ValueType { get { return ValueTypes.Volume; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_32_BIT_INTEGER; } }
        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_VOLUME_1L; } }

        internal override bool HasInstantReadParameters { get { return true; } }

        /// <summary>
        /// Shares the first counter's parameter type; only the "3.1" tag keeps the two reported
        /// values apart.
        /// </summary>
        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[]
            {
                new Numeric(BaseTypes.NumberOfPulses1, Value, "3.1"),
            };
        }
    }
}
