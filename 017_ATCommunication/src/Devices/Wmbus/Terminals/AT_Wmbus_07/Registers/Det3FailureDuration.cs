/*
 * Register 0x21 holds how long detector 3 has been covered. Its value becomes the Duration of the
 * AlarmDetector3Duration alarm.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers
{
    /// <summary>Detekotr 3 zasłonięty – rejestr liczący czas trwania uszkodzenia.</summary>    
    public class Det3FailureDuration : LightExplosureDuration
    {
        internal Det3FailureDuration(IEventTypeConfigurationProvider deviceEvents) : base(deviceEvents)
        { }
        public override byte Number => 0x21;

        #region Overrides of AlarmRegister

        public override bool IsEvent => true;


        internal override bool HasAlarmDetails => true;

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // This alarm is shared with Det3FailureFirstOccurence through GetOrCreateAlarm, and
            // CheckDuration is raised together with the value.
            var al = collection.GetOrCreateAlarm(DeviceEvents.EventConfiguration(AT.Models.Events.Types.AlarmDetector3Duration));
            al.Duration = Value;
            al.CheckDuration = true;
        }
        #endregion
    }
}
