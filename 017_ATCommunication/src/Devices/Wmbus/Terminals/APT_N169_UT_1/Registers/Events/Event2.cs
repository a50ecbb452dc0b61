/*
 * Thirteen-byte event register that reports its decoded Event1234 as a CommunicationHardwareFault
 * alarm with the first start date, the last end date and the duration.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.Models.Events;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Events
{
    public class Event2 : AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common.WmbusRegisterEvent<AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.Event1234>
    {

        #region data implementation methods
        protected override AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.Event1234 CreateValue()
        {
            return new Data.Event1234();
        }
        #endregion

        internal Event2(IEventTypeConfigurationProvider deviceEvents, DateTimeProvider deviceDateTimeProvider)
            : base(deviceEvents, deviceDateTimeProvider)
        {

        }

        #region RegisterBase Members

        /// <summary>
        /// Sets the size of the block written on reset through the base OnEncode.
        /// </summary>
        public override byte Length
        {
            get { return 13; }
        }

        public override byte Number
        {
            get { return 82; }
        }

        #endregion

        internal override void SetEventDetails(Event @event)
        {
            // This runs only from the base SetAlarmDetails, after its null check on Value, so
            // Value is not checked again here.
            @event.FirstOccurenceStartDate = this.Value.FirstOccurence.Date;
            @event.CheckFirstOccurenceStartDate = true;

            @event.LastOccurenceEndDate = this.Value.LastOccurenceEnd.Date;
            @event.CheckLastOccurenceEndDate = true;

            @event.Duration = this.Value.Duration;
            @event.CheckDuration = true;
        }

        protected override Types? EventType
        {
            // A non-null event type is what makes the base SetAlarmDetails create an alarm at all;
            // with a null type, no event details would be set.
            get { return AT.Models.Events.Types.CommunicationHardwareFault; }
        }

        internal override bool HasAlarmDetails
        {
            get { return true; }
        }
    }
}
