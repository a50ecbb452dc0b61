/*
 * Read-only one-byte register 0x18 whose value is copied as the Count of the DeviceResetExtr
 * alarm, with CheckCount set. The alarm configuration is resolved through the provider given to
 * the constructor.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class ExtrAmount : Communication.Registers.RegisterByte
    {
        private readonly Events.IEventTypeConfigurationProvider _deviceEvents;

        internal ExtrAmount(Events.IEventTypeConfigurationProvider deviceEvents)
		{
			if (deviceEvents == null)
                throw new System.ArgumentNullException("deviceEvents");

            _deviceEvents = deviceEvents;
		}

		public override byte Number { get { return 0x18; } }
		public override bool IsReadOnly { get { return true; } }
		internal override bool HasAlarmDetails { get { return true; } }
		internal override void SetAlarmDetails(Events.EventsCollection collection)
		{
			// DeviceResetExtr is the type that DeviceEvents maps to its ResetExtr code, so this
			// count and that event flag describe the same alarm configuration.
			var resetEvent = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(AT.Models.Events.Types.DeviceResetExtr));
			resetEvent.Count = Value;
			resetEvent.CheckCount = true;
		}
		public override bool IsEvent => true;
	}
}
