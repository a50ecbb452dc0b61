/*
 * Transfers the decoded magnetic-field exposure duration to the MagneticExposure alarm and sets
 * CheckDuration. The alarm is fetched or created in the EventsCollection through the provider's
 * configuration.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class MagneticFieldDuration : RegisterReadnlyDuration
	{
		private readonly IEventTypeConfigurationProvider _deviceEvents;

		internal MagneticFieldDuration(IEventTypeConfigurationProvider deviceEvents)
		{
			if (deviceEvents == null)
				throw new ArgumentNullException("deviceEvents");
			_deviceEvents = deviceEvents;
		}

		public override byte Number { get { return 31; } }

		internal override bool HasAlarmDetails { get { return true; } }

		internal override void SetAlarmDetails(EventsCollection collection)
		{
			var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.MagneticExposure));
			// The duration is copied as it is, with no null test first.
			alarm.Duration = Value;
			alarm.CheckDuration = true;
		}

		public override bool IsEvent { get { return true; } }
	}
}
