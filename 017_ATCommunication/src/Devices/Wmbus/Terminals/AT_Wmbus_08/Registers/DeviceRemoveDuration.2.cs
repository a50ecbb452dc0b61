/*
 * Writes the decoded device-removal duration into the DeviceRemoved alarm, obtained from the
 * EventsCollection through the provider's configuration, and sets CheckDuration so the value is
 * taken into account.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class DeviceRemoveDuration : RegisterReadnlyDuration
	{
		private readonly IEventTypeConfigurationProvider _deviceEvents;

		internal DeviceRemoveDuration(IEventTypeConfigurationProvider deviceEvents)
		{
			if (deviceEvents == null)
				throw new ArgumentNullException("deviceEvents");
			_deviceEvents = deviceEvents;
		}

		public override byte Number { get { return 35; } }

		internal override bool HasAlarmDetails { get { return true; } }

		internal override void SetAlarmDetails(EventsCollection collection)
		{
			var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.DeviceRemoved));
			// The duration is copied without a null check, unlike the first-occurrence registers,
			// which skip a missing date.
			alarm.Duration = Value;
			alarm.CheckDuration = true;
		}

		public override bool IsEvent { get { return true; } }
	}
}
