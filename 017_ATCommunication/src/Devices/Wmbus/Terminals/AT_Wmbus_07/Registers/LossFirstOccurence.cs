/*
 * Register 0x2B gives the first power-loss time since the last start. Its date is written onto the
 * AlarmStateOmission alarm, the same one LossSumMinus fills with a volume.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers
{
    /// <summary>Utrata zasilania – rejestr liczący czas pierwszego wystąpienia od ostatniego startu urządzenia.</summary>    
    public class LossFirstOccurence : RegisterReadonlyDateTime
    {
        private readonly IEventTypeConfigurationProvider _deviceEvents;

        internal LossFirstOccurence(IEventTypeConfigurationProvider deviceEvents)
        {
            // The provider is required because the alarm configuration is looked up through it.
            if(deviceEvents == null)
                throw new ArgumentNullException(nameof(deviceEvents));
            _deviceEvents = deviceEvents;
        }

        #region Overrides of AlarmRegister

        public override byte Number => 0x2B;

        public override bool IsEvent => true;

        internal override bool HasAlarmDetails => true;

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // Without a decoded date, no alarm is created.
            if (Value == null)
                return;
            // CheckFirstOccurenceStartDate is raised with the date, matching the other
            // first-occurrence registers.
            var al = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(AT.Models.Events.Types.AlarmStateOmission));
            al.FirstOccurenceStartDate = Value.DateAndTime;
            al.CheckFirstOccurenceStartDate = true;
        }
        #endregion
    }
}
