/*
 * Puts the decoded detector-error duration onto the DetectorsError alarm, which is fetched or
 * created in the EventsCollection through the configuration the provider returns. It also sets
 * CheckDuration so the duration is checked.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class Det123Duration : RegisterReadnlyDuration
	{
		private readonly IEventTypeConfigurationProvider _deviceEvents;

		internal Det123Duration(IEventTypeConfigurationProvider deviceEvents)
		{
			if (deviceEvents == null)
				throw new ArgumentNullException("deviceEvents");
			_deviceEvents = deviceEvents;
		}

		public override byte Number { get { return 37; } }

		internal override bool HasAlarmDetails { get { return true; } }

		internal override void SetAlarmDetails(EventsCollection collection)
		{
			var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.DetectorsError));
			// Value is copied without a null check, unlike the first-occurrence registers, which
			// skip a missing date.
			alarm.Duration = Value;
			alarm.CheckDuration = true;
		}

		public override bool IsEvent { get { return true; } }
	}
}
