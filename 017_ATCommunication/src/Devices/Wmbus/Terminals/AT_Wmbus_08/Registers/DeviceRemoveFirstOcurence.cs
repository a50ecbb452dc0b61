/*
 * Read-only date-time register 0x24 whose value becomes the FirstOccurenceStartDate of the
 * device-removal alarm, with CheckFirstOccurenceStartDate set.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class DeviceRemoveFirstOcurence : Bases.RegisterReadonlyDateTime
    {
        private readonly Events.IEventTypeConfigurationProvider _deviceEvents;

        internal DeviceRemoveFirstOcurence(Events.IEventTypeConfigurationProvider deviceEvents)
		{
			if (deviceEvents == null)
				throw new System.ArgumentNullException("deviceEvents");

            _deviceEvents = deviceEvents;
		}

		public override byte Number { get { return 0x24; } }
		internal override bool HasAlarmDetails { get { return true; } }
		internal override void SetAlarmDetails(Events.EventsCollection collection)
		{
			// With no decoded value the method returns early, leaving the collection untouched.
			if (Value == null)
				return;

			var deviceRemoveEvent = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(AT.Models.Events.Types.DeviceRemove));
			deviceRemoveEvent.FirstOccurenceStartDate = Value.DateAndTime;
			deviceRemoveEvent.CheckFirstOccurenceStartDate = true;
		}
		public override bool IsEvent => true;
	}
}
