/*
 * Register 31 supplies the magnetic-field duration for the Magnet alarm. When alarm details are
 * collected, it writes its decoded Value into that alarm as the duration and sets the flag that
 * marks the duration as one to check. Decoding is inherited from the duration base class.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers
{
    /// <summary>
    /// Rejestr czasu magnesowania, wersja plus
    /// </summary>
    public class MagneticFieldDurationPlus : RegisterReadOnlyDurationPlus
    {
        private readonly IEventTypeConfigurationProvider _deviceEvents;

        public MagneticFieldDurationPlus(DeviceEvents deviceEvents)
        {
            _deviceEvents = deviceEvents;
        }

        #region Implementation of AtRegisterBase<...>

        /// <summary>
        /// Numer rejestru 
        /// </summary>
        public override byte Number
        {
            get { return 31; }
        }

        /// <summary>
        /// Dotyczy zdarzeń
        /// </summary>
        public override bool IsEvent { get { return true; } }

        internal override bool HasAlarmDetails { get { return true; } }

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // Reuses an existing Magnet alarm in the collection or creates one, so repeated calls
            // update the same alarm.
            var e = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.Magnet));
            e.Duration = Value;
            e.CheckDuration = true;
        }

        #endregion
    }


}
