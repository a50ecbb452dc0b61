/*
 * Decodes the one-byte flow register into FlowVarData; writing is refused.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Data;
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_11.Registers
{
    #region Class FlowVar

    public class FlowVar : AT_Wmbus_08.Registers.FlowVar
    {
        public FlowVar(decimal pulseWeight) : base(pulseWeight) {}

        protected override FlowVarData OnDecode(byte[] data)
        {
            byte value = data[0];

            // Byte 0 is a flag, not a divisor: it means maximum flow with no numeric value.
            // Testing it first keeps the division below from dividing by zero.
            if (value == 0)
                return new FlowVarData(null) {IsMaximumFlow = true};

            // Byte 255 is the no-flow flag and also carries no value.
            if (value == 255)
                return new FlowVarData(null) {IsNoFlow = true};

            // Any other byte is inversely proportional to flow; for example, 60 gives 2 × pulse
            // weight and 120 gives 1 × pulse weight.
            return new FlowVarData(120*PulseWeight/value);
        }

        protected override byte[] OnEncode(FlowVarData value)
        {
            throw new NotSupportedException();
        }
    }

    #endregion
}
