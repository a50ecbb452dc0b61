/*
 * Reads the first-occurrence time of the detectors 1 and 2 failure from register 0x26. It stores
 * that time on the same AlarmDetector12Duration alarm that Det12Duration fills with a duration.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers
{
    /// <summary>Detektory 1 i 2 zasłonięte – rejestr liczący czas pierwszego wystąpienia uszkodzenia od ostatniego startu urządzenia.</summary>    
    public class Det12FirstOccurence : Det123FirstOcurence
    {
        internal Det12FirstOccurence(IEventTypeConfigurationProvider deviceEvents) : base(deviceEvents)
        { }

        public override byte Number => 0x26;

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // No date read means nothing to report, so no alarm is created.
            if (Value == null)
                return;

            var al = collection.GetOrCreateAlarm(DeviceEvents.EventConfiguration(AT.Models.Events.Types.AlarmDetector12Duration));
            al.FirstOccurenceStartDate = Value.DateAndTime;
            al.CheckFirstOccurenceStartDate = true;
        }
    }
}
