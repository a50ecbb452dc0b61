/*
 * Flow that may be absent, plus maximum-flow and no-flow flags that only code in this assembly can
 * set.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Data
{
	public class FlowVarData
	{
		public decimal? Flow { get; private set; }

		public bool IsMaximumFlow { get; internal set; }

		public bool IsNoFlow { get; internal set; }

		internal FlowVarData (decimal? flow)
		{
			Flow = flow;
		}
	}
}
