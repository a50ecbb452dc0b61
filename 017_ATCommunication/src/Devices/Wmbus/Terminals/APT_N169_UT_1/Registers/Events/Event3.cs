/*
 * Thirteen-byte event register that turns its decoded Event1234 into a BatteryCurrentHigh alarm
 * with the first start date, the last end date and the duration.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Events
{
    public class Event3 : AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common.WmbusRegisterEvent<AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.Event1234>
    {
        #region data implementation methods
        /// <summary>
        /// A new Event1234 is made for each decode, and the base passes it the device date-time
        /// provider to decode against.
        /// </summary>
        protected override AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.Event1234 CreateValue()
        {
            return new Data.Event1234();
        }
        #endregion

        internal Event3(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {

        }

        #region RegisterBase Members

        public override byte Length
        {
            get { return 13; }
        }

        public override byte Number
        {
            get { return 83; }
        }

        #endregion

        internal override void SetEventDetails(Event @event)
        {
            // Value is dereferenced directly, because the base SetAlarmDetails calls this only
            // when Value is non-null.
            @event.FirstOccurenceStartDate = this.Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;

            @event.LastOccurenceEndDate = this.Value.LastOccurenceEnd.Date;
            @event.CheckLastOccurenceEndDate = true;

            @event.Duration = this.Value.Duration;
            @event.CheckDuration = true;
        }

        protected override Types? EventType
        {
            // Used by the base as the key for the alarm configuration taken from the event type
            // configuration provider.
            get { return AT.Models.Events.Types.BatteryCurrentHigh; }
        }

        internal override bool HasAlarmDetails
        {
            get { return true; }
        }
    }
}
