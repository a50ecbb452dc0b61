/*
 * Reuses the date decoding of MagneticFieldFirstExposure but uses register 44 and targets the
 * Leakeage alarm, setting that alarm's first-occurrence start date and check flag.
 */
using System;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class LeakeageFirstOcurence : MagneticFieldFirstExposure
	{
		private readonly IEventTypeConfigurationProvider _deviceEvents;

		internal LeakeageFirstOcurence(IEventTypeConfigurationProvider deviceEvents) : base(deviceEvents)
		{
			if (deviceEvents == null)
				throw new ArgumentNullException("deviceEvents");
			// The base class keeps its provider in a private field, so this class stores its own
			// copy for SetAlarmDetails.
			_deviceEvents = deviceEvents;
		}

		public override byte Number { get { return 44; } }

		internal override bool HasAlarmDetails { get { return true; } }

		internal override void SetAlarmDetails(EventsCollection collection)
		{
			if (Value == null)
				return;

			var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.Leakeage));
			alarm.FirstOccurenceStartDate = Value.DateAndTime;
			alarm.CheckFirstOccurenceStartDate = true;
		}

		public override bool IsEvent { get { return true; } }
	}
}
