/*
 * Defines register 16 as a 32-bit pulse counter read as volume in litres at storage 0, subunit 0,
 * with the full int range allowed. Value handling comes from NumberOfPulsesBase; GetParameters
 * reports the value as NumberOfPulses1 tagged "1.1".
 */
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Parameters;
using BaseTypes = AT.Models.Parameters.Types;
using Units = AT.Communication.Protocols.Wmbus.Data.Units;
using ValueTypes = AT.Communication.Protocols.Wmbus.Data.ValueTypes;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    public class NumberOfPulses1 : Common.NumberOfPulsesBase
    {
        public override int MaxValue { get { return int.MaxValue; } }
        public override int MinValue { get { return int.MinValue; } }
        public override byte Number { get { return 16; } }
        /// <summary>
        /// Storage 0 with subunit 0 tells this counter apart from NumberOfPulses2, which uses
        /// subunit 1.
        /// </summary>
        internal override ulong Storage { get { return 0; } }
        internal override ushort Subunit { get { return 0; } }
        internal override Units Unit { get { return Units.VolumeL; } }
        internal override ValueTypes ValueType { get { return ValueTypes.Volume; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_32_BIT_INTEGER; } }
        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_VOLUME_1L; } }

        internal override bool HasInstantReadParameters { get { return true; } }

        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[]
            {
                new Numeric(BaseTypes.NumberOfPulses1, Value, "1.1"),
            };
        }
    }
}
