/*
 * Carries an optional flow reading. Only code in the same assembly can create it or set its
 * maximum-flow and no-flow flags.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Data
{
    public class FlowVarData
    {
        public decimal? Flow { get; private set; }

        public bool IsMaximumFlow { get; internal set; }

        public bool IsNoFlow { get; internal set; }

        internal FlowVarData(decimal? flow)
        {
            Flow = flow;
        }
    }
}
