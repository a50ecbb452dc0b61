/*
 * Read-only date-time register 30. Once decoded, it supplies the first-occurrence start date of
 * the alarm tied to the V2 event configuration. Reading and decoding come from
 * RegisterReadonlyDateTime; this class adds only the register number and the alarm mapping.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases;
using AT.Events;
using AT.Models.Events;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class VoltageFirstOccurence : RegisterReadonlyDateTime
    {
        private readonly IEventTypeConfigurationProvider _deviceEvents;

        internal VoltageFirstOccurence(IEventTypeConfigurationProvider deviceEvents)
        {
            if (deviceEvents == null)
            {
                throw new ArgumentNullException("deviceEvents");
            }
            _deviceEvents = deviceEvents;
        }
        public override byte Number
        {
            get { return 30; }
        }

        internal override bool HasAlarmDetails { get { return true; } }


        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // Without a decoded value no alarm entry is created. A present value with a null
            // DateAndTime still sets the check flag.
            if (Value == null)
            {
                return;
            }
            var alarmKey = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.V2));
            alarmKey.FirstOccurenceStartDate = Value.DateAndTime;
            alarmKey.CheckFirstOccurenceStartDate = true;
        }

        public override bool IsEvent { get { return true; } }
    }
}
