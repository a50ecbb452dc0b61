/*
 * Register 0x22 gives when detector 3 was first found covered since the last start. The date goes
 * onto the AlarmDetector3Duration alarm shared with Det3FailureDuration.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers
{
    /// <summary>Detekotr 3 zasłonięty – rejestr liczący czas pierwszego wystąpienia od ostatniego startu urządzenia.</summary>   
    public class Det3FailureFirstOccurence : LightExplosureFirstOccurence
    {
        internal Det3FailureFirstOccurence(IEventTypeConfigurationProvider deviceEvents) : base(deviceEvents)
        { }

        public override byte Number => 0x22;

        #region Overrides of AlarmRegister

        internal override bool HasAlarmDetails => true;

        public override bool IsEvent => true;

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // A null value skips the alarm entirely instead of creating one without a date.
            if(Value == null)
                return;

            // CheckFirstOccurenceStartDate is raised together with the date, as in the other
            // first-occurrence registers.
            var al = collection.GetOrCreateAlarm(DeviceEvents.EventConfiguration(AT.Models.Events.Types.AlarmDetector3Duration));
            al.FirstOccurenceStartDate = Value.DateAndTime;
            al.CheckFirstOccurenceStartDate = true;
        }
        #endregion
    }
}
