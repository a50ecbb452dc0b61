/*
 * Read-only register 0x25 whose duration is copied into the detector-error alarm. SetAlarmDetails
 * resolves that alarm's configuration through the provider given at construction. It then gets or
 * creates the alarm in the collection, stores Value as its Duration and sets CheckDuration.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class Det123Duration : Bases.RegisterReadnlyDuration
    {
        private readonly Events.IEventTypeConfigurationProvider _deviceEvents;

        /// <summary>
        /// The provider is required because SetAlarmDetails looks up the alarm configuration
        /// through it.
        /// </summary>
        internal Det123Duration(Events.IEventTypeConfigurationProvider deviceEvents)
        {
            if (deviceEvents == null)
                throw new System.ArgumentNullException(nameof(deviceEvents));

            _deviceEvents = deviceEvents;
        }

        public override byte Number { get { return 0x25; } }
        internal override bool HasAlarmDetails { get { return true; } }
        internal override void SetAlarmDetails(Events.EventsCollection collection)
        {
            var detectorErrorEvent = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(AT.Models.Events.Types.DetectorErrorDuration));
            detectorErrorEvent.Duration = Value;
            detectorErrorEvent.CheckDuration = true;
        }
        public override bool IsEvent => true;
    }
}
