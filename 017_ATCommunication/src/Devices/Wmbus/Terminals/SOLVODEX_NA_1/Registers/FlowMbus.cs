/*
 * Decodes the read-only M-Bus volume-flow record into a decimal; its VIF, and with it the scale,
 * comes from the watermeter value passed to the base class, and writing is refused.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Data;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// Volume flow as the meter sends it in M-Bus form (register 19): 16 bits scaled by the VIF; the VIF written follows the water meter's pulse type.
    /// </summary>
    public class FlowMbus : WmbusRegisterWatermeterDependent<decimal>
    {
        internal FlowMbus(Watermeter watermeter)
            : base(watermeter)
        {
        }

        internal override ValueTypes ValueType { get { return ValueTypes.VolumeFlow; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_16_BIT_INTEGER; } }
        /// <summary>
        /// Computed on every access, so the VIF follows the current watermeter value rather than
        /// one fixed at construction.
        /// </summary>
        internal override VIF_CODES VifCode { get { return WatermeterValue.GetVolumeFlowVifCode(); } }
        public override byte Number { get { return RegisterCodes.FlowMbus; } }
        public override bool IsReadOnly { get { return true; } }
        public override bool CanBeSaved { get { return false; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }

        public override decimal OnDecode(Parameter parameter)
        {
            // The unboxing cast needs DataValue to hold a boxed decimal; the raw count is then
            // scaled by the VIB multiplier, so 250 with a multiplier of 0.001 gives 0.25.
            return (decimal)parameter.DataValue * parameter.VIB.Multiplier;
        }

        protected override byte[] OnEncode(decimal value)
        {
            throw new NotSupportedException();
        }
    }
}
