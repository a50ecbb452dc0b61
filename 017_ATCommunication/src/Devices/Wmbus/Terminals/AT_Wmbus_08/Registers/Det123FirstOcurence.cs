/*
 * Read-only date-time register 0x26 whose value becomes the first-occurrence start date of the
 * detector-error alarm. Det123Duration resolves the same DetectorErrorDuration configuration.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class Det123FirstOcurence : Bases.RegisterReadonlyDateTime
	{
	    internal readonly Events.IEventTypeConfigurationProvider DeviceEvents;

		internal Det123FirstOcurence(Events.IEventTypeConfigurationProvider deviceEvents)
		{
			if (deviceEvents == null)
				throw new System.ArgumentNullException("deviceEvents");

            this.DeviceEvents = deviceEvents;
		}

		public override byte Number { get { return 0x26; } }
		internal override bool HasAlarmDetails { get { return true; } }
		internal override void SetAlarmDetails(Events.EventsCollection collection)
		{
			// Before a value is decoded the method returns early, so this register creates no
			// alarm.
			if (Value == null)
				return;

			var detectorErrorEvent = collection.GetOrCreateAlarm(this.DeviceEvents.EventConfiguration(AT.Models.Events.Types.DetectorErrorDuration));
			detectorErrorEvent.FirstOccurenceStartDate = Value.DateAndTime;
			detectorErrorEvent.CheckFirstOccurenceStartDate = true;
		}
		public override bool IsEvent => true;
	}
}
