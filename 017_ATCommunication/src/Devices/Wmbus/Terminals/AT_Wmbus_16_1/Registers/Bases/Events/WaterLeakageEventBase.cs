/*
 * Min-flow event register that attaches its decoded details to the water leak alarm; record
 * layout, length and read-only status come from MinFlowEventBase.
 */
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases.Events
{
	public abstract class WaterLeakageEventBase : MinFlowEventBase
	{
		internal WaterLeakageEventBase(
			IDateTimeProvider deviceDateTimeProvider,
			IEventTypeConfigurationProvider deviceEvents,
			sbyte volumeDecimalPlaces)
			: base(deviceDateTimeProvider, deviceEvents, volumeDecimalPlaces)
		{
		}

		protected override Types EventType
		{
			get
			{
				return Types.WaterLeakAlarm;
			}
		}
	}
}
