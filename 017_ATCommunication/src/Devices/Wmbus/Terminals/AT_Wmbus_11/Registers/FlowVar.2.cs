/*
 * Decodes a one-byte register into flow data, with 0 and 0xFF as flags and any other byte dividing
 * 120 times the pulse weight.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Data;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_11.Registers
{
    public class FlowVar : AT_Wmbus_08.Registers.FlowVar
    {
        public FlowVar(decimal pulseWeight) : base(pulseWeight)
        {
        }

        protected override FlowVarData OnDecode(byte[] data)
        {
            var value = data[0];
            // Zero is caught before the division, so it never divides by zero; it marks maximum
            // flow.
            if (value == 0)
                return new FlowVarData(null) {IsMaximumFlow = true};
            if (value == 0xFF)
                return new FlowVarData(null) {IsNoFlow = true};

            // For example, byte 60 with weight 0.01 gives 1.2 / 60 = 0.02, so larger bytes mean
            // smaller flow.
            return new FlowVarData((120m*PulseWeight)/value);
        }
    }
}
