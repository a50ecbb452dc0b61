/*
 * Read-only single-byte register 28 whose decoded value becomes the count of the alarm tied to the
 * E2 event configuration. Byte decoding comes from RegisterByte; this class adds the register
 * number and the alarm mapping.
 */
using System;
using AT.Communication.Registers;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class WdrAmount : RegisterByte
    {
        private readonly IEventTypeConfigurationProvider _deviceEvents;

        internal WdrAmount(IEventTypeConfigurationProvider deviceEvents)
        {
            if (deviceEvents == null)
            {
                throw new ArgumentNullException("deviceEvents");
            }
            _deviceEvents = deviceEvents;
        }

        public override byte Number
        {
            get { return 28; }
        }

        public override bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        internal override bool HasAlarmDetails { get { return true; } }


        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // Sets CheckCount alongside the count. WdrFirstOccurence fills the date fields from
            // the same E2 configuration.
            var counteKey = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.E2));
            counteKey.Count=Value;
            counteKey.CheckCount = true;
        }
        public override bool IsEvent { get { return true; } }
    }
}
