/*
 * Puts the decoded timestamp of the first magnetic-field exposure onto the MagneticExposure
 * alarm's FirstOccurenceStartDate and flags it for checking. LeakeageFirstOcurence derives from
 * this class and replaces the register number and the target alarm.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class MagneticFieldFirstExposure : RegisterReadonlyDateTime
	{
		private readonly IEventTypeConfigurationProvider _deviceEvents;

		internal MagneticFieldFirstExposure(IEventTypeConfigurationProvider deviceEvents)
		{
			if (deviceEvents == null)
				throw new ArgumentNullException("deviceEvents");

			_deviceEvents = deviceEvents;
		}

		public override byte Number { get { return 32; } }

		internal override bool HasAlarmDetails { get { return true; } }

		internal override void SetAlarmDetails(EventsCollection collection)
		{
			// A null date returns early, before any alarm lookup.
			if (Value == null)
				return;

			var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.MagneticExposure));
			alarm.FirstOccurenceStartDate = Value.DateAndTime;
			alarm.CheckFirstOccurenceStartDate = true;
		}

		public override bool IsEvent { get { return true; } }
	}
}
