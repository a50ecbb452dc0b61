/*
 * Reads register 0x25, the duration of the detectors 1 and 2 failure. When alarm details are
 * gathered, it copies that duration onto the AlarmDetector12Duration alarm.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers
{
    /// <summary>Detektory 1 i 2 zasłonięte – rejestr liczący czas trwania uszkodzenia.</summary>   
    public class Det12Duration : RegisterReadnlyDuration
    {
        private readonly IEventTypeConfigurationProvider _deviceEvents;

        internal Det12Duration(IEventTypeConfigurationProvider deviceEvents)
        {
            // A provider is required because SetAlarmDetails resolves the alarm configuration
            // through it.
            if(deviceEvents == null)
                throw new ArgumentNullException(nameof(deviceEvents));
            _deviceEvents = deviceEvents;
        }

        #region Overrides of AlarmRegister

        /// <summary>Rejestr numer.</summary>
        public override byte Number => 0x25;

        /// <summary>Specifies whether this register is alarm (has own <see cref="Event"/>).</summary>
        public override bool IsEvent => true;

        internal override bool HasAlarmDetails => true;

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // Because of GetOrCreateAlarm, Det12FirstOccurence fills the start date on this same
            // alarm object, whichever register runs first.
            var al = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(AT.Models.Events.Types.AlarmDetector12Duration));
            al.Duration = Value;
            al.CheckDuration = true;
        }
        #endregion
    }
}
