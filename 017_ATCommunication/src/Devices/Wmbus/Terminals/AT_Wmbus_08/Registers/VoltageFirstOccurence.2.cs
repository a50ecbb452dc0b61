/*
 * Read-only date-time register whose decoded value, when present, becomes the first-occurrence
 * start date of the BatteryVoltage alarm. Decoding and length are inherited from
 * RegisterReadonlyDateTime, and this type adds the register number, provider and alarm mapping.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class VoltageFirstOccurence : RegisterReadonlyDateTime
    {
        #region Fields

        /// <summary>
        /// Used only in SetAlarmDetails to look up the BatteryVoltage alarm configuration; the
        /// constructor rejects null.
        /// </summary>
        private readonly IEventTypeConfigurationProvider _deviceEvents;

        #endregion Fields

        #region Properties

        public override byte Number
        {
            get
            {
                return 0x1e; //30
            }
        }

        #endregion Properties

        #region Constructors

        internal VoltageFirstOccurence(IEventTypeConfigurationProvider deviceEvents)
        {
            if (deviceEvents == null)
            {
                throw new ArgumentNullException("deviceEvents");
            }

            _deviceEvents = deviceEvents;
        }

        #endregion Constructors

        #region Methods

        internal override bool HasAlarmDetails
        {
            get { return true; }
        }

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            // With no decoded date the method returns before GetOrCreateAlarm, so no alarm entry
            // is touched.
            if (Value == null)
            {
                return;
            }
            var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.BatteryVoltage));
            // The date and its CheckFirstOccurenceStartDate flag are set together.
            alarm.FirstOccurenceStartDate = Value.DateAndTime;
            alarm.CheckFirstOccurenceStartDate = true;
        }

        #endregion Methods
        
        #region IEvent 

        public override bool IsEvent { get { return true; } }

        #endregion
    }
}
