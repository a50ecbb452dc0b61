/*
 * Read-only date-time register 29 that supplies the first-occurrence start date for the alarm tied
 * to the E2 event configuration, the same configuration WdrAmount fills with a count. Decoding
 * comes from RegisterReadonlyDateTime.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases;
using AT.Events;
using AT.Models.Events;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class WdrFirstOccurence : RegisterReadonlyDateTime
    {
        private readonly IEventTypeConfigurationProvider _deviceEvents;

        internal WdrFirstOccurence(IEventTypeConfigurationProvider deviceEvents)
        {
            if (deviceEvents == null)
            {
                throw new ArgumentNullException("deviceEvents");
            }
            _deviceEvents = deviceEvents;
        }
        public override byte Number
        {
            get { return 29; }
        }

        internal override bool HasAlarmDetails { get { return true; } }


        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // With no decoded value, no alarm entry is created or touched. A null DateAndTime
            // inside a present value is still written.
            if (Value == null)
            {
                return;
            }
            var alarmKey = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.E2));
            alarmKey.FirstOccurenceStartDate = Value.DateAndTime;
            alarmKey.CheckFirstOccurenceStartDate = true;
        }

        public override bool IsEvent { get { return true; } }
    }
}
