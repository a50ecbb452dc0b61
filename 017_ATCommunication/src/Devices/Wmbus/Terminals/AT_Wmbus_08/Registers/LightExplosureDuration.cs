/*
 * Copies the decoded light-exposure duration onto the LightExposure alarm, taken from the
 * EventsCollection through the provider's configuration, and sets CheckDuration for it.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class LightExplosureDuration : RegisterReadnlyDuration
	{
		/// <summary>
		/// This field is internal rather than private, so other code in the same assembly can read
		/// which provider the register was built with.
		/// </summary>
		internal readonly IEventTypeConfigurationProvider DeviceEvents;

		internal LightExplosureDuration(IEventTypeConfigurationProvider deviceEvents)
		{
			if (deviceEvents == null)
				throw new ArgumentNullException("deviceEvents");
			DeviceEvents = deviceEvents;
		}

		public override byte Number { get { return 33; } }

		internal override bool HasAlarmDetails { get { return true; } }

		internal override void SetAlarmDetails(EventsCollection collection)
		{
			var alarm = collection.GetOrCreateAlarm(DeviceEvents.EventConfiguration(Types.LightExposure));
			alarm.Duration = Value;
			alarm.CheckDuration = true;
		}

		public override bool IsEvent { get { return true; } }
	}
}
