/*
 * Read-only duration register 0x23. Its value is stored as the Duration of the device-removal
 * alarm, with CheckDuration set, using the configuration looked up through the provider passed to
 * the constructor.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class DeviceRemoveDuration : Bases.RegisterReadnlyDuration
    {
        private readonly Events.IEventTypeConfigurationProvider _deviceEvents;

        internal DeviceRemoveDuration(Events.IEventTypeConfigurationProvider deviceEvents)
		{
			if (deviceEvents == null)
				throw new System.ArgumentNullException("deviceEvents");

            _deviceEvents = deviceEvents;
		}

		public override byte Number { get { return 0x23; } }
		internal override bool HasAlarmDetails { get { return true; } }
		internal override void SetAlarmDetails(Events.EventsCollection collection)
		{
			// Resolves the same DeviceRemove configuration that DeviceRemoveFirstOcurence uses for
			// the start date.
			var deviceRemoveEvent = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(AT.Models.Events.Types.DeviceRemove));
			deviceRemoveEvent.Duration = Value;
			deviceRemoveEvent.CheckDuration = true;
		}
		public override bool IsEvent => true;
	}
}
