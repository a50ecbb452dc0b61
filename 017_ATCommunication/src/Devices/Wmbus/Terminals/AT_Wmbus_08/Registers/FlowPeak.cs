/*
 * Decodes register 42 the same way Flow10Sec does: raw × 360 × PulseWeight.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class FlowPeak : Flow10Sec
	{
		public override byte Number { get { return 42; } }

		public FlowPeak(decimal pulseWeight) : base(pulseWeight)
		{
		}

		protected FlowPeak()
		{
		}
	}
}
