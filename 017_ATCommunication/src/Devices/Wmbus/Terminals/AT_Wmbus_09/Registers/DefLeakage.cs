/*
 * Reuses the AT_Wmbus_08 leakage register for AT_Wmbus_09 and changes only its default value.
 */
using AT.Communication.Devices;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_09.Registers
{
	public class DefLeakage : AT_Wmbus_08.Registers.DefLeakage
	{
		/// <summary>
		/// The default follows the minimum reported by the base class.
		/// </summary>
		public override decimal DefaultValue => MinValue;

		/// <summary>
		/// The unqualified ThresholdStop resolves to the AT_Wmbus_09 class in this namespace, not
		/// the AT_Wmbus_08 one.
		/// </summary>
		public DefLeakage(ThresholdStop thresholdStop)
			: base(thresholdStop)
		{
		}
	}
}
